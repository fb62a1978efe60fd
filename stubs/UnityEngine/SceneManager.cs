// Stand-in for the Unity engine (UnityEngine.SceneManagement): the host registers a builder per scene
// name and build index; loading destroys all but the DontDestroyOnLoad objects and runs the builder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
        public int buildIndex { get { return SceneManager.IndexOf(name); } }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static string active = "";
        static readonly Queue<(string name, AsyncOperation op)> pending = new Queue<(string, AsyncOperation)>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host side: the builder that lays out the named scene, at its build index.</summary>
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            while (scenes.Count <= buildIndex) scenes.Add((null, null));
            scenes[buildIndex] = (name, build);
        }

        internal static int IndexOf(string name) { return scenes.FindIndex(s => s.name == name); }

        public static Scene GetActiveScene() { return new Scene(active); }

        public static void LoadScene(string sceneName) { Queue(sceneName, new AsyncOperation()); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(scenes[sceneBuildIndex].name); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Queue(sceneName, op);
            return op;
        }


        static void Queue(string name, AsyncOperation op)
        {
            if (IndexOf(name) < 0) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            pending.Enqueue((name, op));
            // Outside a frame the load runs at once, so both LoadScene and LoadSceneAsync finish
            // before returning, unlike Unity, which loads on a later frame.
            if (!EngineHost.InFrame) ProcessPending();
        }

        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                var (name, op) = pending.Dequeue();
                foreach (GameObject g in EngineHost.SceneObjects().Where(g => g.transform.parent == null && !g.persistent))
                    EngineHost.DestroyNow(g);
                active = name;
                scenes[IndexOf(name)].build?.Invoke();
                op.Complete();
                sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
            }
        }

        internal static void Reset()
        {
            scenes.Clear();
            pending.Clear();
            active = "";
            sceneLoaded = null;
        }
    }
}
