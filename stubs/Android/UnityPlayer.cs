// Stand-in for com.unity3d.player.UnityPlayer, the Java side of the Unity player: currentActivity, and
// UnitySendMessage, by which Java code answers C#. As in Unity, a message is delivered on the main thread on a
// later frame (the next Update of the engine stand-in's frame loop): the GameObject of that name is found
// (GameObject.Find) and the named method of each of its MonoBehaviours is called with the string argument.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace AndroidJava
{
    [JavaClass("com.unity3d.player.UnityPlayer")]
    public static class UnityPlayer
    {
        public static readonly Activity currentActivity = new Activity();

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            UnitySendMessageQueue.Instance().pending.Add(new[] { gameObjectName, methodName, message ?? "" });
        }
    }

    /// <summary>Delivers the messages sent with UnityPlayer.UnitySendMessage, one frame later.</summary>
    internal class UnitySendMessageQueue : MonoBehaviour
    {
        static UnitySendMessageQueue instance;
        internal readonly List<string[]> pending = new List<string[]>();

        internal static UnitySendMessageQueue Instance()
        {
            if (instance == null)
            {
                var go = new GameObject("UnitySendMessageQueue");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<UnitySendMessageQueue>();
            }
            return instance;
        }

        void Update()
        {
            List<string[]> messages = pending.ToList();
            pending.Clear();
            foreach (string[] m in messages) Deliver(m[0], m[1], m[2]);
        }

        static void Deliver(string gameObjectName, string methodName, string message)
        {
            GameObject target = GameObject.Find(gameObjectName);
            if (target == null)
            {
                Debug.LogWarning("UnitySendMessage: object " + gameObjectName + " not found!");
                return;
            }
            bool received = false;
            foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = FindReceiver(b.GetType(), methodName);
                if (m == null || b == null) continue;
                received = true;
                try { m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { message } : null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
            if (!received) Debug.LogWarning("SendMessage " + methodName + " has no receiver!");
        }

        static MethodInfo FindReceiver(Type type, string methodName)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(flags).FirstOrDefault(x => x.Name == methodName && !x.IsGenericMethod
                    && (x.GetParameters().Length == 0 || (x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(string))));
                if (m != null) return m;
            }
            return null;
        }
    }
}
