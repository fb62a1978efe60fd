/// <summary>
/// Prefabs of area K (publisher SDK, ads, analytics, sign-in): the sign-in error window StationEngineGPG opens.
/// </summary>
public static partial class GamePrefabs
{
    static void RegisterSdk()
    {
        UnityEngine.EngineHost.RegisterPrefab(StationEngineGPG.ERROR_WINDOW, Prefab<UIGPGError>("CanvasGPGError"));
    }
}
