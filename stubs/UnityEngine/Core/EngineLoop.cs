// Stand-in for the Unity engine's player loop (no engine type of this name: UnityEngine.EngineLoop is the stand-in's
// own entry point, called by the start program and the tests), plus the object registry and the script lifecycle.
//
// Public API:
//   EngineLoop.RunFrame()                         one frame
//   EngineLoop.RunFrames(int n)                   n frames (stops early when Application.Quit was called)
//   EngineLoop.RunUntil(Func<bool> cond, int maxFrames)  frames until cond() is true (checked before each frame) or
//                                                 Application.Quit; returns whether cond() became true
//   EngineLoop.QuitRequested                      set by Application.Quit
//   EngineLoop.Reset()                            destroys every object (OnDisable/OnDestroy are sent), raises
//                                                 SceneManager.sceneUnloaded for the active scene, then resets scenes
//                                                 (registrations are kept), time, input, coroutines, Random (seed 0),
//                                                 PlayerPrefs held in memory, Screen, Cursor, QuitRequested
//   EngineLoop.CreatePrefab(string name)          a GameObject that acts as a prefab asset: in no scene, never awake,
//                                                 not found by FindObjectsOfType; Instantiate it to get live copies.
//                                                 Parent children to it before adding their components (or build it
//                                                 inside BuildDeferred), so that they never wake either
//   EngineLoop.BuildDeferred(Action build)        runs build with Awake/OnEnable held back until it returns (as when
//                                                 a scene is loaded), so the objects are complete before they wake
//   events: BeforeFixedUpdate, AfterFixedUpdate (each fixed step; physics goes in AfterFixedUpdate), AfterUpdate,
//           AfterLateUpdate, OnReset (after Reset; for clearing other static state of the stand-in)
//
// Each frame: time advances 1/60 s (scaled by Time.timeScale), input edges, due scene loads, Start, fixed steps of
// Time.fixedDeltaTime (FixedUpdate, physics hook, WaitForFixedUpdate coroutines), Update, coroutines (null,
// WaitForSeconds, AsyncOperation), animators' clip events, LateUpdate, WaitForEndOfFrame coroutines, deferred destroys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;

        internal static bool s_InEndOfFrame;
        internal static long s_FixedStepCount;
        private static bool s_QuitMessagesSent;

        public static bool QuitRequested { get; internal set; }

        public static event Action BeforeFixedUpdate;
        public static event Action AfterFixedUpdate;
        public static event Action AfterUpdate;
        public static event Action AfterLateUpdate;
        public static event Action OnReset;

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++) RunFrame();
        }

        public static bool RunUntil(Func<bool> cond, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (cond()) return true;
                if (QuitRequested) return false;
                RunFrame();
            }
            return cond();
        }

        public static void RunFrame()
        {
            Time.BeginFrame(FrameTime);
            Input.BeginFrame();
            SceneManagement.SceneManager.ProcessPending();
            RunStarts();

            // Fixed steps catch up with the scaled time.
            while (Time.s_FixedTime + Time.s_FixedDeltaTime <= Time.s_Time + 1e-6 && Time.s_FixedDeltaTime > 0f)
            {
                Time.s_FixedTime += Time.s_FixedDeltaTime;
                Time.s_InFixedStep = true;
                try
                {
                    Raise(BeforeFixedUpdate);
                    ForEachStarted("FixedUpdate");
                    Raise(AfterFixedUpdate);
                    s_FixedStepCount++;
                    Coroutines.Pass(false, true);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
                RunStarts();
            }

            ForEachStarted("Update");
            Coroutines.Pass(false, false);
            Animator.UpdateAll();
            Raise(AfterUpdate);
            RunStarts();
            ForEachStarted("LateUpdate");
            Raise(AfterLateUpdate);

            s_InEndOfFrame = true;
            try
            {
                Coroutines.Pass(true, false);
            }
            finally
            {
                s_InEndOfFrame = false;
            }
            World.ProcessDestroys();
            if (QuitRequested && !s_QuitMessagesSent)
            {
                s_QuitMessagesSent = true;
                SendToAll("OnApplicationQuit");
                PlayerPrefs.Save();
            }
            World.Compact();
        }

        public static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.m_IsPrefab = true;
            return go;
        }

        public static void BuildDeferred(Action build)
        {
            World.BeginDefer();
            try
            {
                build();
            }
            finally
            {
                World.EndDefer();
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in World.s_GameObjects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null) World.DestroyNow(go);
            }
            foreach (Object o in World.s_Others.ToArray()) World.DestroyNow(o);
            World.Clear();
            Coroutines.Clear();
            Time.ResetTime();
            Input.ResetAll();
            Random.InitState(0);
            SceneManagement.SceneManager.ResetScenes();
            PlayerPrefs.Forget();
            Screen.ResetScreen();
            Cursor.visible = true;
            Application.ResetState();
            QuitRequested = false;
            s_QuitMessagesSent = false;
            s_FixedStepCount = 0;
            Raise(OnReset);
        }

        private static void Raise(Action hook)
        {
            if (hook == null) return;
            try
            {
                hook();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Start for every active and enabled script that has not started yet.
        private static void RunStarts()
        {
            List<MonoBehaviour> list = World.s_Behaviours;
            for (int i = 0; i < list.Count; i++)
            {
                MonoBehaviour mb = list[i];
                if (mb.m_Started || mb.m_Destroyed || !mb.m_EnableSent) continue;
                mb.m_Started = true;
                Messages.Send(mb, "Start");
            }
        }

        private static void ForEachStarted(string message)
        {
            List<MonoBehaviour> list = World.s_Behaviours;
            int count = list.Count;
            for (int i = 0; i < count && i < list.Count; i++)
            {
                MonoBehaviour mb = list[i];
                if (!mb.m_Started || mb.m_Destroyed || !mb.m_EnableSent) continue;
                Messages.Send(mb, message);
            }
        }

        internal static void SendToAll(string message)
        {
            foreach (MonoBehaviour mb in World.s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken) Messages.Send(mb, message);
            }
        }
    }

    // The registry of live objects.
    internal static class World
    {
        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> s_Others = new List<Object>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static int s_DeferDepth;
        private static readonly List<Component> s_Deferred = new List<Component>();

        internal static bool Deferring => s_DeferDepth > 0;

        internal static void OnObjectCreated(Object o)
        {
            if (o is GameObject || o is Component) return;
            s_Others.Add(o);
        }

        internal static void RegisterGameObject(GameObject go) => s_GameObjects.Add(go);

        internal static void RegisterComponent(Component c)
        {
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
        }

        internal static void BeginDefer() => s_DeferDepth++;

        internal static void EndDefer()
        {
            if (--s_DeferDepth > 0) return;
            while (s_Deferred.Count > 0)
            {
                Component[] batch = s_Deferred.ToArray();
                s_Deferred.Clear();
                foreach (Component c in batch)
                {
                    if (!c.m_Destroyed && c.m_GameObject != null && c.m_GameObject.activeInHierarchy) Lifecycle.Activate(c);
                }
            }
        }

        internal static void Defer(Component c)
        {
            if (!s_Deferred.Contains(c)) s_Deferred.Add(c);
        }

        // Destroy takes effect at the end of the frame.
        internal static void ScheduleDestroy(Object obj) => s_PendingDestroy.Add(obj);

        internal static void ProcessDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object[] due = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in due)
                {
                    if (!o.m_Destroyed) DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    if (t.m_GameObject == null || t.m_GameObject.m_Destroyed) t.m_Destroyed = true;
                    else Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c.m_EnableSent) Lifecycle.Disable(c, true);
                    else if (c is MonoBehaviour m) m.StopAllCoroutines();
                    if (c.m_Awoken && c is MonoBehaviour mb) Messages.Send(mb, "OnDestroy");
                    c.OnEngineDestroy();
                    c.m_Destroyed = true;
                    c.m_GameObject?.m_Components.Remove(c);
                    break;
                default:
                    if (obj is ScriptableObject so)
                    {
                        Messages.Send(so, "OnDisable");
                        Messages.Send(so, "OnDestroy");
                    }
                    obj.m_Destroyed = true;
                    s_Others.Remove(obj);
                    break;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            if (root.m_Destroyed) return;
            List<GameObject> nodes = new List<GameObject>();
            Lifecycle.Collect(root, nodes);
            foreach (GameObject go in nodes)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_EnableSent) Lifecycle.Disable(c, false);
                    if (c is MonoBehaviour m) m.StopAllCoroutines();
                }
            }
            foreach (GameObject go in nodes)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed) continue;
                    if (c.m_Awoken && c is MonoBehaviour mb) Messages.Send(mb, "OnDestroy");
                    c.OnEngineDestroy();
                }
            }
            foreach (GameObject go in nodes)
            {
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
            Transform parent = root.m_Transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(root.m_Transform);
        }

        // Objects of a type on active GameObjects of the loaded scenes (and other live objects such as assets).
        internal static List<Object> FindActive(Type type) => Find(type, false);

        // Everything, inactive objects and prefabs included.
        internal static List<Object> FindAll(Type type) => Find(type, true);

        private static List<Object> Find(Type type, bool all)
        {
            List<Object> result = new List<Object>();
            bool wantsGameObjects = type.IsAssignableFrom(typeof(GameObject));
            bool wantsComponents = type.IsInterface || typeof(Component).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(Component));
            if (wantsGameObjects || wantsComponents)
            {
                foreach (GameObject go in s_GameObjects)
                {
                    if (go.m_Destroyed) continue;
                    if (!all && !go.activeInHierarchy) continue;
                    if (wantsGameObjects) result.Add(go);
                    if (!wantsComponents) continue;
                    foreach (Component c in go.m_Components)
                    {
                        if (!c.m_Destroyed && type.IsInstanceOfType(c)) result.Add(c);
                    }
                }
            }
            foreach (Object o in s_Others)
            {
                if (!o.m_Destroyed && type.IsInstanceOfType(o)) result.Add(o);
            }
            return result;
        }

        internal static Object[] ToTypedArray(List<Object> found, Type type)
        {
            Type element = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
            Object[] result = (Object[])Array.CreateInstance(element, found.Count);
            for (int i = 0; i < found.Count; i++) result[i] = found[i];
            return result;
        }

        internal static void Compact()
        {
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        internal static void Clear()
        {
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_Others.Clear();
            s_PendingDestroy.Clear();
            s_Deferred.Clear();
            s_DeferDepth = 0;
        }
    }

    // Awake / OnEnable / OnDisable and activation changes of hierarchies.
    internal static class Lifecycle
    {
        internal static void Collect(GameObject root, List<GameObject> nodes)
        {
            nodes.Add(root);
            foreach (Transform child in root.m_Transform.m_Children) Collect(child.m_GameObject, nodes);
        }

        // The component's object is active in the hierarchy: Awake once, then OnEnable if enabled.
        internal static void Activate(Component c)
        {
            if (c.m_Destroyed) return;
            if (World.Deferring)
            {
                World.Defer(c);
                return;
            }
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                c.OnEngineAwake();
                if (c is MonoBehaviour mb) Messages.Send(mb, "Awake");
                if (c.m_Destroyed || c.m_GameObject == null || !c.m_GameObject.activeInHierarchy) return;
            }
            if (c.IsEnabledFlag && !c.m_EnableSent)
            {
                c.m_EnableSent = true;
                c.OnEngineEnable();
                if (c is MonoBehaviour mb) Messages.Send(mb, "OnEnable");
            }
        }

        internal static void Disable(Component c, bool stopCoroutines)
        {
            if (c.m_EnableSent)
            {
                c.m_EnableSent = false;
                if (c is MonoBehaviour mb) Messages.Send(mb, "OnDisable");
                c.OnEngineDisable();
            }
            if (stopCoroutines && c is MonoBehaviour m) m.StopAllCoroutines();
        }

        internal static void ChangeActivation(GameObject root, Action change)
        {
            List<GameObject> nodes = new List<GameObject>();
            Collect(root, nodes);
            bool[] was = new bool[nodes.Count];
            for (int i = 0; i < nodes.Count; i++) was[i] = nodes[i].activeInHierarchy;
            change();
            for (int i = 0; i < nodes.Count; i++)
            {
                GameObject go = nodes[i];
                if (!was[i] || go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray()) Disable(c, true);
            }
            for (int i = 0; i < nodes.Count; i++)
            {
                GameObject go = nodes[i];
                if (was[i]) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (go.activeInHierarchy) Activate(c);
                }
            }
        }

        internal static void AwakeScriptable(ScriptableObject so)
        {
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
        }
    }
}
