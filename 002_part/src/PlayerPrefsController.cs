using UnityEngine;

/// <summary>
/// The player's saved state, kept in PlayerPrefs.
/// </summary>
public static class PlayerPrefsController
{
    public static bool isFastForward
    {
        get { return PlayerPrefs.GetInt("isFastForward", 0) == 1; }
        set { PlayerPrefs.SetInt("isFastForward", value ? 1 : 0); }
    }
}
