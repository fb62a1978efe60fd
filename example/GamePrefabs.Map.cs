/*
 * Registers the world map's two windows: a bare Canvas for the invasion loading screen, and the
 * colony defence menu with blanked references and four star sprites.
 */
using UnityEngine;

/// <summary>
/// The windows the world map opens.
/// </summary>
public static partial class GamePrefabs
{
    static void RegisterMap()
    {
        EngineHost.RegisterPrefab("UIWindows/CanvasLoadingInvasion", EngineHost.CreatePrefab("CanvasLoadingInvasion", go => go.AddComponent<Canvas>()));
        EngineHost.RegisterPrefab("UIWindows/CanvasDefendColony", EngineHost.CreatePrefab("CanvasDefendColony", go =>
            Blanks(go.AddComponent<UIDefendColonyMenu>()).spriteStar = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() }));
    }
}
