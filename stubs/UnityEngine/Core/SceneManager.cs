// Stand-in for the Unity engine (UnityEngine.SceneManagement.Scene, SceneManager, LoadSceneMode): scenes are builders
// registered by the start or the tests under a name (and build index); loading one destroys every object not kept by
// DontDestroyOnLoad, then runs the builder with Awake/OnEnable held until it returns.
//
// Stand-in API: SceneManager.RegisterScene(string name, Action builder) (next free build index) and
//               SceneManager.RegisterScene(int buildIndex, string name, Action builder).
// Loads are carried out at the start of the next frame; LoadSceneAsync's operation holds at progress 0.9 while
// allowSceneActivation is false.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene : IEquatable<Scene>
    {
        private readonly int m_Handle;

        internal Scene(int handle) { m_Handle = handle; }

        public int handle => m_Handle;

        public string name => SceneManager.Info(m_Handle)?.Name;

        public bool IsValid() => SceneManager.Info(m_Handle) != null;

        public static bool operator ==(Scene lhs, Scene rhs) => lhs.m_Handle == rhs.m_Handle;
        public static bool operator !=(Scene lhs, Scene rhs) => lhs.m_Handle != rhs.m_Handle;
        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        internal sealed class SceneInfo
        {
            public string Name;
            public int BuildIndex;
            public bool Loaded;
        }

        private sealed class PendingLoad
        {
            public string Name;
            public AsyncOperation Operation;
        }

        internal const int DontDestroyOnLoadHandle = 1;
        private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        private static readonly SortedDictionary<int, string> s_BuildIndices = new SortedDictionary<int, string>();
        private static readonly Dictionary<int, SceneInfo> s_Scenes = new Dictionary<int, SceneInfo>();
        private static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
        private static int s_NextHandle;
        private static int s_ActiveHandle;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        static SceneManager() { ResetScenes(); }

        internal static int ActiveHandle => s_ActiveHandle;

        internal static SceneInfo Info(int handle) => s_Scenes.TryGetValue(handle, out SceneInfo info) ? info : null;

        public static void RegisterScene(string name, Action builder)
        {
            int index = -1;
            foreach (KeyValuePair<int, string> kv in s_BuildIndices)
            {
                if (kv.Value == name) index = kv.Key;
            }
            if (index < 0)
            {
                index = 0;
                while (s_BuildIndices.ContainsKey(index)) index++;
            }
            RegisterScene(index, name, builder);
        }

        public static void RegisterScene(int buildIndex, string name, Action builder)
        {
            s_Builders[name] = builder;
            s_BuildIndices[buildIndex] = name;
        }

        public static Scene GetActiveScene() => new Scene(s_ActiveHandle);

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!s_BuildIndices.TryGetValue(sceneBuildIndex, out string name))
            {
                Debug.LogError("Scene with build index: " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return LoadSceneAsync(name);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (sceneName == null || !s_Builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add(new PendingLoad { Name = sceneName, Operation = op });
            return op;
        }

        // Called by the frame loop at the start of each frame; loads in order, the first held one holding the rest.
        internal static void ProcessPending()
        {
            while (s_Pending.Count > 0)
            {
                PendingLoad load = s_Pending[0];
                load.Operation.m_Progress = 0.9f;
                if (!load.Operation.allowSceneActivation) return;
                s_Pending.RemoveAt(0);
                Activate(load.Name);
                load.Operation.Complete();
            }
        }

        private static void Activate(string name)
        {
            int oldHandle = s_ActiveHandle;
            Scene oldScene = new Scene(oldHandle);
            foreach (GameObject go in World.s_GameObjects.ToArray())
            {
                if (!go.m_Destroyed && !go.m_IsPrefab && go.transform.m_Parent == null && go.m_Scene != DontDestroyOnLoadHandle)
                {
                    World.DestroyNow(go);
                }
            }
            s_Scenes.Remove(oldHandle);
            try { sceneUnloaded?.Invoke(oldScene); } catch (Exception e) { Debug.LogException(e); }

            int index = -1;
            foreach (KeyValuePair<int, string> kv in s_BuildIndices)
            {
                if (kv.Value == name) { index = kv.Key; break; }
            }
            int handle = ++s_NextHandle;
            s_Scenes[handle] = new SceneInfo { Name = name, BuildIndex = index, Loaded = true };
            s_ActiveHandle = handle;
            Scene newScene = new Scene(handle);
            EngineLoop.BuildDeferred(() =>
            {
                try { s_Builders[name]?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            });
            try { sceneLoaded?.Invoke(newScene, LoadSceneMode.Single); } catch (Exception e) { Debug.LogException(e); }
        }

        // After EngineLoop.Reset destroyed everything: the active scene counts as unloaded, then a fresh one is active.
        internal static void ResetScenes()
        {
            Scene old = new Scene(s_ActiveHandle);
            if (old.IsValid())
            {
                try { sceneUnloaded?.Invoke(old); } catch (Exception e) { Debug.LogException(e); }
            }
            s_Scenes.Clear();
            s_Pending.Clear();
            s_Scenes[DontDestroyOnLoadHandle] = new SceneInfo { Name = "DontDestroyOnLoad", BuildIndex = -1, Loaded = true };
            s_NextHandle = DontDestroyOnLoadHandle + 1;
            s_ActiveHandle = s_NextHandle;
            s_Scenes[s_ActiveHandle] = new SceneInfo { Name = "", BuildIndex = -1, Loaded = true };
        }
    }
}
