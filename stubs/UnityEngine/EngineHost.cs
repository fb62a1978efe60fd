// Stand-in for the Unity engine: the player loop that Unity runs. The host (example/, tests) drives it
// with Step(); it calls the MonoBehaviour messages in Unity's order, runs coroutines and Invoke, and
// destroys objects at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static bool inFrame;
        internal static bool creatingAsset;

        class Invocation
        {
            public MonoBehaviour owner; public string method; public float at;
        }

        /// <summary>Echo every Debug log line to the console.</summary>
        public static bool EchoLog = true;

        /// <summary>Where Resources.Load reads its files, and where PlayerPrefs are kept (null: in memory).</summary>
        public static void Configure(string resourcesFolder, string prefsFolder = null)
        {
            Resources.folder = resourcesFolder;
            PlayerPrefs.Open(prefsFolder);
        }

        /// <summary>What the device reports: screen size, model, system language.</summary>
        public static void SetDevice(int screenWidth, int screenHeight, string model = "Generic Android", SystemLanguage language = SystemLanguage.English)
        {
            Screen.width = screenWidth;
            Screen.height = screenHeight;
            SystemInfo.deviceModel = model;
            Application.systemLanguage = language;
        }

        /// <summary>Makes a prefab loadable with Resources.Load at the given path.</summary>
        public static void RegisterPrefab(string path, GameObject prefab) { Resources.RegisterPrefab(path, prefab); }

        /// <summary>Input for the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.PressKey(key); }
        public static void SetTouches(params Touch[] touches) { Input.SetTouches(touches); }
        public static void SetMouse(Vector3 position, bool buttonHeld) { Input.SetMouse(position, buttonHeld); }

        /// <summary>Builds a prefab asset: objects made inside run no messages until instantiated.</summary>
        public static GameObject CreatePrefab(string name, Action<GameObject> build = null)
        {
            bool was = creatingAsset;
            creatingAsset = true;
            try
            {
                var go = new GameObject(name);
                build?.Invoke(go);
                return go;
            }
            finally { creatingAsset = was; }
        }

        /// <summary>Forgets every object, scene, prefab, pref and clock value (a fresh start for a test).</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) if (!g.destroyed) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invocations.Clear(); toDestroy.Clear();
            Time.Reset();
            Input.Reset();
            MouseEvents.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            SceneManager.Reset();
            Application.Reset();
            inFrame = false;
        }

        /// <summary>Runs one frame that advances time by deltaTime seconds.</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                // Fixed steps catch up on all the scaled time that has passed, with no upper
                // limit. The first Step(1f/30) runs one fixed step (0.02 ≤ 0.0333, but 0.04 >
                // 0.0333), while one Step(1f) runs some fifty. Unity instead caps a frame's time
                // at Time.maximumDeltaTime.
                while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
                {
                    Time.fixedTime += Time.fixedDeltaTime;
                    // Inside these FixedUpdate calls, Time.time and Time.deltaTime keep the
                    // frame's values, whereas Unity returns fixedTime and fixedDeltaTime there.
                    foreach (MonoBehaviour b in Live().Where(b => b.started)) Send(b, "FixedUpdate");
                    Physics.Simulate();
                }
                foreach (MonoBehaviour b in Live()) RunStart(b);
                MouseEvents.Process();
                foreach (MonoBehaviour b in Live().Where(b => b.started)) Send(b, "Update");
                RunInvocations();
                RunCoroutines();
                foreach (MonoBehaviour b in Live().Where(b => b.started)) Send(b, "LateUpdate");
                ProcessDestroyQueue();
            }
            finally { inFrame = false; }
            Input.EndFrame();
            SceneManager.ProcessPending();
        }

        /// <summary>Runs frames until the given seconds of unscaled time have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            float end = Time.unscaledTime + seconds - deltaTime / 2f;
            while (Time.unscaledTime < end) Step(deltaTime);
        }

        /// <summary>Sends OnApplicationPause to every live behaviour, as when the app is sent to the background.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Live()) Send(b, "OnApplicationPause", paused);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in Live()) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static List<MonoBehaviour> Live()
        {
            return behaviours.Where(b => !b.destroyed && b.awoken && b.isActiveAndEnabled).ToList();
        }

        internal static bool InFrame { get { return inFrame; } }

        internal static void Register(GameObject go)
        {
            if (go.isAsset) return;
            go.sceneName = SceneManager.GetActiveScene().name;
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && !g.isAsset).ToList(); }

        internal static void Track(MonoBehaviour b) { if (!b.gameObject.isAsset) behaviours.Add(b); }

        internal static void Activate(Behaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            }
            if (b.enabledFlag && !b.onEnableCalled)
            {
                b.onEnableCalled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Deactivate(Behaviour b)
        {
            if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Send(b, "OnDisable");
            }
            if (b is MonoBehaviour mb && !b.gameObject.activeInHierarchy) StopCoroutines(mb, c => true);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive || Cloner.cloning) return;
            foreach (GameObject g in go.transform.Subtree().Select(t => t.gameObject).Where(g => g.activeSelf))
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                    if (now) Activate(b); else Deactivate(b);
        }

        static void RunStart(MonoBehaviour b)
        {
            if (b.started || b.destroyed || !b.isActiveAndEnabled) return;
            b.started = true;
            object r = Send(b, "Start");
            if (r is IEnumerator e) b.StartCoroutine(e);
        }

        internal static object Send(Component c, string message, params object[] args)
        {
            MethodInfo m = FindMessage(c.GetType(), message, args.Length);
            if (m == null) return null;
            try { return m.Invoke(c, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        internal static MethodInfo FindMessage(Type type, string message, int argc)
        {
            if (messageCache.TryGetValue((type, message), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == message && mi.GetParameters().Length == argc && !mi.IsGenericMethod);
            messageCache[(type, message)] = m;
            return m;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) continue;
                if (c.frame == Time.frameCount) continue;
                if (c.waitUntil != null && !c.waitUntil()) continue;
                Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            c.waitUntil = null;
            c.frame = Time.frameCount;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; c.stack.Clear(); break; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                switch (y)
                {
                    case null: c.waitUntil = null; return;
                    case WaitForSeconds w: { float end = Time.time + w.seconds; c.waitUntil = () => Time.time >= end; return; }
                    case WaitForSecondsRealtime w: { float end = Time.realtimeSinceStartup + w.seconds; c.waitUntil = () => Time.realtimeSinceStartup >= end; return; }
                    case Coroutine other: c.waitUntil = () => other.done; return;
                    case AsyncOperation op: c.waitUntil = () => op.isDone; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    // Any other yielded object counts as a one-frame wait, so a WaitForEndOfFrame
                    // resumes on the next frame's coroutine pass rather than late in the same
                    // frame as in Unity.
                    default: return;
                }
            }
            c.done = true;
            coroutines.Remove(c);
        }

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invocations.Add(new Invocation { owner = owner, method = method, at = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvocations()
        {
            foreach (Invocation i in invocations.ToList())
            {
                if (i.owner.destroyed) { invocations.Remove(i); continue; }
                if (Time.time < i.at || !i.owner.isActiveAndEnabled) continue;
                invocations.Remove(i);
                Send(i.owner, i.method);
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            // Called between Steps with no delay, Destroy takes effect at once. Inside a frame it
            // waits for the end-of-frame pass, as it does in Unity.
            if (!inFrame && delay <= 0) ProcessDestroyQueue();
        }

        static void ProcessDestroyQueue()
        {
            foreach (var pair in toDestroy.ToList())
            {
                if (pair.Value > Time.time) continue;
                toDestroy.Remove(pair);
                if (!pair.Key.destroyed) DestroyNow(pair.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.destroyed) return;
                go.destroying = true;
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
                objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            c.destroying = true;
            if (c is Behaviour b)
            {
                if (b.onEnableCalled) { b.onEnableCalled = false; Send(b, "OnDisable"); }
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
                behaviours.Remove(mb);
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // realtimeSinceStartup moves by the step's dt, not by wall-clock time as in Unity, so
            // WaitForSecondsRealtime waits on simulated frames.
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        internal void Complete() { isDone = true; }
    }
}
