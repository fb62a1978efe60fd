/// <summary>
/// The volume of each kind of sound, as a factor of the master volume.
/// </summary>
public class AudioPrefsController
{
    public static float volumeMaster = 1f;
    public static float volumeUI = 0.8f;
    public static float volumeBattle = 0.7f;
    public static float volumeBattleRanged = 0.5f;
    public static float volumeMusicChallenge = 0.6f;
}
