/*
 * Registers every prefab the game loads from Resources under its path. Register files the shared
 * dialogs, alert, payment wait, level-up and particle prefabs itself, then calls each area's
 * register method. Prefab and Particle are the plain builders. Blanks fills each null serialized
 * reference on a component with blank art or a new child, and the other area files rely on it
 * after running their own setters.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs the code loads from Resources, built as the saved prefab would hand them in.
/// </summary>
public static partial class GamePrefabs
{
    public static void Register()
    {
        EngineHost.RegisterPrefab("UI/CanvasGenericDialogInteracteable", Prefab<UIInteractableDialog>("CanvasGenericDialogInteracteable"));
        EngineHost.RegisterPrefab("UI/CanvasGenericDialogCloseable", Prefab<UIGenericDialog>("CanvasGenericDialogCloseable"));
        EngineHost.RegisterPrefab("UI/CanvasGenericDialogTimed", Prefab<UIGenericDialog>("CanvasGenericDialogTimed"));
        EngineHost.RegisterPrefab("UI/CanvasWhatsNew", EngineHost.CreatePrefab("CanvasWhatsNew", go =>
        {
            UIWhatsNewWindow window = go.AddComponent<UIWhatsNewWindow>();
            window.whatsNewPrefab = EngineHost.CreatePrefab("WhatsNewText", text => text.AddComponent<Text>());
            Blanks(window);
        }));
        EngineHost.RegisterPrefab("UIWindows/CanvasTips", Prefab<UIAlertTips>("CanvasTips"));
        EngineHost.RegisterPrefab("UIWindows/CanvasPayWaitting", Prefab<PayWaittingSpinnerRotate>("CanvasPayWaitting"));
        EngineHost.RegisterPrefab("UIWindows/CanvasLevelUp", Prefab<AnimationLevelUp>("CanvasLevelUp"));
        EngineHost.RegisterPrefab("particles/new/Hit", Particle("Hit"));
        EngineHost.RegisterPrefab("particles/new/Explosion", Particle("Explosion"));
        // RegisterTavern in this sequence is what fills challengeArrow.
        RegisterSdk();
        RegisterUnits();
        RegisterGifts();
        RegisterStoreCards();
        RegisterMap();
        RegisterTavern();
        RegisterDebug();
    }

    /// <summary>A prefab whose root carries the component, with a blank object for each reference left unset.</summary>
    public static GameObject Prefab<T>(string name) where T : Component
    {
        // Adds nothing beyond Blanks, so arrays and references of the game's own types on T stay
        // unset.
        return EngineHost.CreatePrefab(name, go => Blanks(go.AddComponent<T>()));
    }

    static GameObject Particle(string name)
    {
        // A root with a child named Particles that carries the ParticleSystem.
        return EngineHost.CreatePrefab(name, go => new GameObject("Particles").AddComponent<ParticleSystem>().transform.SetParent(go.transform));
    }

    /// <summary>
    /// Gives each serialized reference that is still null a blank object: a child carrying the
    /// engine component (or a child object), or blank art.
    /// </summary>
    public static T Blanks<T>(T component) where T : Component
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // A field is handled only if it is public or marked SerializeField, and only while it
            // is still null, so values assigned earlier survive.
            if ((!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) || field.GetValue(component) != null) continue;
            Type type = field.FieldType;
            // Sprite, AudioClip and Material fields get a fresh instance and no child object.
            if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Material))
            {
                field.SetValue(component, Activator.CreateInstance(type));
            }
            else if (type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && type.Namespace?.StartsWith("UnityEngine") == true))
            {
                // GameObject fields and components from namespaces starting with UnityEngine, such
                // as Image, get a child named after the field. The game's own component types and
                // all arrays match neither branch and stay null; setters and BlankArrays cover
                // those.
                GameObject child = new GameObject(field.Name, typeof(RectTransform));
                child.transform.SetParent(component.transform, false);
                // Transform and RectTransform fields take the child's own transform, because a
                // Transform cannot be added to an object a second time.
                object value = type == typeof(GameObject) ? child
                    : type == typeof(RectTransform) || type == typeof(Transform) ? child.transform
                    : (object)child.AddComponent(type);
                field.SetValue(component, value);
            }
        }
        return component;
    }
}
