using UnityEngine;

/// <summary>
/// The player's saved state, kept in PlayerPrefs.
/// </summary>
public static class PlayerPrefsController
{
    public const string TUTORIAL_STEP_PREFIX = "tutorialStep_";
    public const int TUTORIAL_STEP_COUNT = 28;

    public static bool isFastForward
    {
        get { return PlayerPrefs.GetInt("isFastForward", 0) == 1; }
        set { PlayerPrefs.SetInt("isFastForward", value ? 1 : 0); }
    }

    public static int playerGems
    {
        get { return PlayerPrefs.GetInt("playerGems", 0); }
        set
        {
            PlayerPrefs.SetInt("playerGems", value);
            NotificationManager.RaiseItemChanged(Items.Gem);
        }
    }

    public static int WallLvl
    {
        get { return PlayerPrefs.GetInt("WallLvl", 0); }
        set { PlayerPrefs.SetInt("WallLvl", value); }
    }

    /// <summary>
    /// Which tutorial steps are done, read from the "tutorialStep_N" keys.
    /// </summary>
    public static bool[] tutorialSteps
    {
        get
        {
            bool[] steps = new bool[TUTORIAL_STEP_COUNT];
            for (int i = 0; i < steps.Length; i++)
            {
                steps[i] = PlayerPrefs.GetInt(TUTORIAL_STEP_PREFIX + i, 0) == 1;
            }
            return steps;
        }
    }

    public static bool GemGiftBought
    {
        get { return PlayerPrefs.GetInt("GemGiftBought", 0) == 1; }
        set { PlayerPrefs.SetInt("GemGiftBought", value ? 1 : 0); }
    }

    public static string GemGiftShowPrevDate
    {
        get { return PlayerPrefs.GetString("GemGiftShowPrevDate", ""); }
        set { PlayerPrefs.SetString("GemGiftShowPrevDate", value); }
    }

    /// <summary>
    /// True on the first call of each local day (the daily login reward); the day is saved.
    /// </summary>
    public static bool IsNextDay()
    {
        string today = TimeManager.GetLocalTimeFormat();
        if (PlayerPrefs.GetString("LastLoginDate", "") == today)
        {
            return false;
        }
        PlayerPrefs.SetString("LastLoginDate", today);
        return true;
    }
}
