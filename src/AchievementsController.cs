using UnityEngine;

/// <summary>
/// The player's achievements for the waves reached; each is unlocked once and kept in PlayerPrefs.
/// </summary>
public class AchievementsController : MonoBehaviour
{
    public int[] waveAchievements = { 5, 10, 25, 50, 100 };

    void Awake()
    {
        StationInjector.the.SetObject<AchievementsController>(this);
    }

    /// <summary>
    /// Unlocks every wave achievement the player's wave has reached and that is not yet unlocked.
    /// </summary>
    public void CheckAchievementsWave()
    {
        foreach (int wave in waveAchievements)
        {
            string key = "achievementWave_" + wave;
            if (PlayerPrefsController.playerWave >= wave && PlayerPrefs.GetInt(key, 0) == 0)
            {
                PlayerPrefs.SetInt(key, 1);
                Debug.Log("Achievement unlocked: wave " + wave);
            }
        }
    }
}
