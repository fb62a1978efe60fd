using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The debug console's button and input prefabs, and the damage video window its commands load (the money one is the gifts').
/// </summary>
public static partial class GamePrefabs
{
    public static void RegisterDebug()
    {
        EngineHost.RegisterPrefab("Canvas/CanvasDamageForVideo", EngineHost.CreatePrefab("CanvasDamageForVideo", go => go.AddComponent<Canvas>()));
    }

    /// <summary>A 160x30 button with its label.</summary>
    public static GameObject DebugButton()
    {
        return EngineHost.CreatePrefab("DebugButton", go =>
        {
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            ((RectTransform)go.transform).sizeDelta = new Vector2(160, 30);
            GameObject label = new GameObject("Text", typeof(RectTransform));
            label.AddComponent<Text>();
            label.transform.SetParent(go.transform, false);
        });
    }

    public static GameObject DebugInput()
    {
        return EngineHost.CreatePrefab("DebugInput", go =>
        {
            go.AddComponent<Image>();
            go.AddComponent<InputField>();
            ((RectTransform)go.transform).sizeDelta = new Vector2(160, 30);
        });
    }
}
