// Stand-in for the Unity engine's scene management: scenes are built in code by builders the host registers.
// Loading unloads what is not DontDestroyOnLoad, runs the builder, fills unset inspector references with
// blank placeholders, then Awake/OnEnable, and only then reports the new active scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;

        public string name { get { return m_Name ?? ""; } }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();
        static string s_Active;

        /// <summary>Host: frames an async load waits beyond the next one, as a heavy scene takes (0 by default).</summary>
        public static int AsyncLoadFrames;

        /// <summary>Host: the code that creates a scene's root objects and components.</summary>
        public static void RegisterBuilder(string sceneName, Action build) { s_Builders[sceneName] = build; }

        /// <summary>Immediate load.</summary>
        public static void LoadScene(string sceneName) { Load(sceneName); }

        /// <summary>The load happens at the start of the next frame (AsyncLoadFrames later); the operation is done after it.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { m_FramesLeft = AsyncLoadFrames };
            s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        public static Scene GetActiveScene() { return new Scene { m_Name = s_Active }; }

        internal static void ProcessPending()
        {
            while (s_Pending.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> next = s_Pending[0];
                if (next.Value.m_FramesLeft-- > 0) return;
                s_Pending.RemoveAt(0);
                Load(next.Key);
                next.Value.m_Done = true;
            }
        }

        internal static void ResetState()
        {
            s_Pending.Clear();
            s_Active = null;
            AsyncLoadFrames = 0;
        }

        static void Load(string sceneName)
        {
            foreach (GameObject root in EngineLoop.Roots())
            {
                if (!root.m_DontDestroy) EngineLoop.DestroyNow(root);
            }
            Action build;
            if (!s_Builders.TryGetValue(sceneName, out build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no builder is registered for it.");
            }
            EngineLoop.BeginDefer();
            EngineLoop.BeginCollect();
            if (build != null)
            {
                try { build(); }
                catch (Exception e) { EngineLoop.LogException(e); }
            }
            try
            {
                foreach (Component c in EngineLoop.EndCollect()) Serialization.FillPlaceholders(c);
            }
            finally
            {
                EngineLoop.EndDefer();
            }
            s_Active = sceneName;
        }
    }
}
