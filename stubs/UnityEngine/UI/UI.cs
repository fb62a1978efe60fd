// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.Events): widgets hold their values and a
// Button's onClick runs its listeners; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        // The calls a saved prefab holds, as the inspector sets them: a method of one of its objects
        // (Instantiate points it at the copy's object) or a static one, with an int argument or none.
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void AddPersistentListener(UnityAction call) { AddPersistent(call, null); }
        public void AddPersistentListener(UnityAction<int> call, int argument) { AddPersistent(call, argument); }
        void AddPersistent(Delegate call, int? argument)
        {
            persistentCalls.Add(new PersistentCall { target = (Object)call.Target, type = call.Method.DeclaringType.AssemblyQualifiedName,
                methodName = call.Method.Name, hasArgument = argument.HasValue, intArgument = argument ?? 0 });
        }
        public void Invoke()
        {
            foreach (PersistentCall c in persistentCalls.ToArray())
                Type.GetType(c.type).GetMethod(c.methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static,
                    c.hasArgument ? new[] { typeof(int) } : Type.EmptyTypes).Invoke(c.target, c.hasArgument ? new object[] { c.intArgument } : null);
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string type;
        public string methodName;
        public bool hasArgument;
        public int intArgument;
    }
}

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public Camera worldCamera;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>
    /// Setting isOn here fires no event, while Unity's Toggle calls its onValueChanged when isOn
    /// changes.
    /// </summary>
    public class Toggle : Selectable
    {
        public bool isOn;
    }

    /// <summary>
    /// A plain field with no onValueChanged, unlike Unity's InputField, whose text setter notifies
    /// listeners.
    /// </summary>
    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Shadow : Behaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }

    public class Outline : Shadow { }

    public class CanvasScaler : Behaviour { }
}
