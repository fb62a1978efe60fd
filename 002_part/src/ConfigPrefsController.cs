/// <summary>
/// The game's balance and configuration values.
/// </summary>
public static class ConfigPrefsController
{
    public static float speedNormal = 1f;
    public static float speedFast = 2f;
}
