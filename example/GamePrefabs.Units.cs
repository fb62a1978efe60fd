/*
 * Builds and registers the training, units tree, heroes, unlock, bonus weapon info, reset XP and
 * tutorial prefabs, plus the UI_01_01 effect. Most windows call Blanks for single references and
 * then BlankArrays for serialized arrays, giving named fields fixed lengths and the rest a default
 * length. BlankArrays inspects public array fields by reflection and creates blank children,
 * components or sprites through BlankElement. It rebuilds any array that is unset, empty or has a
 * null entry.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The training, units, heroes, unlock and reset windows, the tutorial's template and finger, and the
/// units window's upgrade effect, as their saved prefabs hand them in.
/// </summary>
public static partial class GamePrefabs
{
    public static void RegisterUnits()
    {
        // Blanks runs first. BlankArrays then gives the five named base arrays four entries each
        // and every other qualifying array two.
        EngineHost.RegisterPrefab("UIWindows/CanvasTrain", EngineHost.CreatePrefab("CanvasTrain",
            go => BlankArrays(Blanks(go.AddComponent<UITrain>()), 2, ("ButtonsUpgrade_Base", 4), ("TextsLevel_Base", 4), ("TextsPrice_Base", 4), ("TextEffect_Base", 4), ("redPoint", 4))));

        EngineHost.RegisterPrefab("UIWindows/CanvasUnitsTree", EngineHost.CreatePrefab("CanvasUnitsTree", go =>
        {
            UIUnitsUpgrade units = go.AddComponent<UIUnitsUpgrade>();
            GameObject star = new GameObject("UnitsStar", typeof(RectTransform));
            star.transform.SetParent(go.transform, false);
            BlankArrays(star.AddComponent<UnitsStar>(), 3);
            units.gameObjectUnitsStar = star;
            // Four arrays per unit type across five types, so 20 named lengths of UNIT_TIERS;
            // every other array gets twice that.
            var tiers = new List<(string, int)>();
            foreach (string unit in new[] { "Melee", "Spear", "Ranged", "Mounted", "Siege" })
            {
                tiers.AddRange(new[] { ("transformHistory" + unit, PlayerPrefsController.UNIT_TIERS), ("imageHistory" + unit, PlayerPrefsController.UNIT_TIERS),
                    ("imageHistory" + unit + "Frame", PlayerPrefsController.UNIT_TIERS), ("objectHistoryLock" + unit, PlayerPrefsController.UNIT_TIERS) });
            }
            BlankArrays(Blanks(units), 2 * PlayerPrefsController.UNIT_TIERS, tiers.ToArray());
            Child(units, "ButtonUnitsRestraint").AddComponent<Button>().onClick.AddPersistentListener(units.ShowUnitsRestraint);
        }));

        // The hero selector is not registered. It is built once and handed to the heroes window as
        // heroItemPrefab, with its unset arrays defaulting to HERO_COUNT entries.
        GameObject heroItem = EngineHost.CreatePrefab("HeroSelector", go => BlankArrays(Blanks(go.AddComponent<UIHeroSelector>()), PlayerPrefsController.HERO_COUNT));
        EngineHost.RegisterPrefab("UIWindows/CanvasHeroes", EngineHost.CreatePrefab("CanvasHeroes", go =>
        {
            UIHeroesMenu heroes = go.AddComponent<UIHeroesMenu>();
            heroes.heroItemPrefab = heroItem;
            heroes.configHeroesData = Resources.Load<ConfigHeroesData>(GameScenes.ConfigHeroesDataPath);
            Blanks(heroes);
        }));

        EngineHost.RegisterPrefab("UIWindows/CanvasNewCharacter", EngineHost.CreatePrefab("CanvasNewCharacter", go =>
        {
            UIUnlockCharacter unlock = go.AddComponent<UIUnlockCharacter>();
            unlock.heroesData = Resources.Load<ConfigHeroesData>(GameScenes.ConfigHeroesDataPath);
            // Unset arrays on the unlock window default to MERCENARY_COUNT entries.
            BlankArrays(Blanks(unlock), PlayerPrefsController.MERCENARY_COUNT);
        }));
        // The close button calls CloseInfoBonusWeapon, which closes the window through UIManager
        // by its CanvasName.
        EngineHost.RegisterPrefab("UIWindows/CanvasInfoBonusWeapon", EngineHost.CreatePrefab("CanvasInfoBonusWeapon", go =>
            Child(go.AddComponent<Canvas>(), "ButtonCloseInfoBonusWeapon").AddComponent<Button>().onClick.AddPersistentListener(CloseInfoBonusWeapon)));
        EngineHost.RegisterPrefab("UIWindows/CanvasResetXP", Prefab<UIWindowResetXP>("CanvasResetXP"));

        EngineHost.RegisterPrefab(TutorialController.TEMPLATE_PATH, EngineHost.CreatePrefab("CanvasTutorial", go =>
        {
            go.AddComponent<CanvasTutorial>();
            UITutorialTemplate template = go.AddComponent<UITutorialTemplate>();
            GameObject alert = new GameObject("TAlert", typeof(RectTransform));
            alert.transform.SetParent(go.transform, false);
            // TAlert is assigned before Blanks, so Blanks leaves this child and its ArrowAnimation
            // in place.
            alert.AddComponent<ArrowAnimation>();
            template.TAlert = alert.transform;
            Blanks(template);
        }));
        EngineHost.RegisterPrefab(TutorialController.FINGER_PATH, Prefab<TutorialFingerController>("TutorialFinger"));
        EngineHost.RegisterPrefab("UiEffects/UI_01_01", EngineHost.CreatePrefab("UI_01_01", go =>
            new GameObject("Particles").AddComponent<ParticleSystem>().transform.SetParent(go.AddComponent<Canvas>().transform)));
    }

    /// <summary>The units window's table of which unit beats which: its close button closes it as the layer it opened as.</summary>
    static void CloseInfoBonusWeapon() { UIManager.Instance.CloseCanvas(CanvasName.CanvasInfoBonusWeapon); }

    /// <summary>
    /// Fills each serialized array of objects, components or art that is unset or holds unset
    /// entries with blank ones: the lengths named, else the array's own length, else this length.
    /// </summary>
    public static T BlankArrays<T>(T component, int length, params (string field, int length)[] lengths) where T : Component
    {
        var named = new Dictionary<string, int>();
        foreach (var entry in lengths) named[entry.field] = entry.length;
        // Only public instance fields are inspected, unlike Blanks, which also takes private
        // fields marked SerializeField.
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type element = field.FieldType.GetElementType();
            // Skips fields that are not arrays, and arrays whose elements are not GameObjects,
            // Sprites or components.
            if (element == null || !(element == typeof(GameObject) || element == typeof(Sprite) || typeof(Component).IsAssignableFrom(element))) continue;
            Array array = (Array)field.GetValue(component);
            // An array that is full with no null entry is kept. One with any null is rebuilt
            // whole, so its existing entries are replaced too.
            if (array != null && array.Length > 0 && Array.IndexOf(array, null) < 0) continue;
            // Length order: a named length, else the current length, else the default. In
            // CanvasTrain, redPoint gets 4, while an unnamed array of three entries with one null
            // is rebuilt with 3.
            int count = named.TryGetValue(field.Name, out int n) ? n : array != null && array.Length > 0 ? array.Length : length;
            array = Array.CreateInstance(element, count);
            // Elements are named after the field plus an index, as in redPoint0 to redPoint3.
            for (int i = 0; i < count; i++) array.SetValue(BlankElement(element, component.transform, field.Name + i), i);
            field.SetValue(component, array);
        }
        return component;
    }

    static object BlankElement(Type type, Transform parent, string name)
    {
        // Sprites need no object. Every other element is a new RectTransform child of the
        // component, returned as the child itself, its transform, or a newly added component of
        // the element type.
        if (type == typeof(Sprite)) return new Sprite();
        GameObject child = new GameObject(name, typeof(RectTransform));
        child.transform.SetParent(parent, false);
        if (type == typeof(GameObject)) return child;
        if (type == typeof(RectTransform) || type == typeof(Transform)) return child.transform;
        return child.AddComponent(type);
    }
}
