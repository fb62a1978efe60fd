using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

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

    /// <summary>
    /// The store's mercenaries panel as its prefab holds it: a slot of each list for every
    /// mercenary (buttons and images on the slot objects, texts on the labels).
    /// </summary>
    public static UIStoreMercenaries MercenariesPanel()
    {
        GameObject go = new GameObject("PanelMercenaries", typeof(RectTransform));
        go.SetActive(false);
        UIStoreMercenaries panel = go.AddComponent<UIStoreMercenaries>();
        foreach (FieldInfo field in typeof(UIStoreMercenaries).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (field.FieldType != typeof(GameObject[]) && field.FieldType != typeof(Text[])) continue;
            var slots = System.Array.CreateInstance(field.FieldType.GetElementType(), PlayerPrefsController.MERCENARY_COUNT);
            for (int i = 0; i < slots.Length; i++)
            {
                GameObject slot = new GameObject(field.Name + i, typeof(RectTransform));
                slot.transform.SetParent(go.transform, false);
                if (field.FieldType == typeof(Text[])) slots.SetValue(slot.AddComponent<Text>(), i);
                else { slot.AddComponent<Image>(); slot.AddComponent<Button>(); slots.SetValue(slot, i); }
            }
            field.SetValue(panel, slots);
        }
        Blanks(panel);
        return panel;
    }
}
