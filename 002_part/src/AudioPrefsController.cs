/// <summary>
/// The volumes the battle's sounds play at.
/// </summary>
public static class AudioPrefsController
{
    public static float volumeMaster = 1f;
    public static float volumeBattle = 1f;
    public static float volumeBattleRanged = 1f;
}
