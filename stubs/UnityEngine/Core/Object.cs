// Stand-in for the Unity engine (UnityEngine.Object, Component, Behaviour, ScriptableObject, TextAsset): identity, names,
// destruction with the engine's "destroyed object equals null" rule, Instantiate (deep clone of a GameObject tree with
// references inside the tree pointed at the clones), FindObjectOfType/FindObjectsOfType.
//
// Notes for the other parts of the stand-in (same assembly):
// - Engine components that need to know when they become enabled/active, disabled or destroyed can override the internal
//   hooks Component.OnEngineAwake / OnEngineEnable / OnEngineDisable / OnEngineDestroy (script messages are only sent to MonoBehaviours
//   and ScriptableObjects, as in the engine).
// - GameObject.SendMessageToComponents(target, name, arg) (see GameObject.cs) delivers a message such as OnTriggerEnter2D to every
//   MonoBehaviour of a GameObject (also disabled ones, like the engine's physics messages).
// - [RequireComponent] on a component type is honoured by AddComponent (a RectTransform replaces the plain Transform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;
        private int m_InstanceID;
        private string m_Name = "";
        internal bool m_Destroyed;

        public Object()
        {
            InitIdentity();
        }

        // Also called for clones made without running a constructor.
        internal void InitIdentity()
        {
            m_InstanceID = -System.Threading.Interlocked.Increment(ref s_NextId);
            m_Destroyed = false;
            World.OnObjectCreated(this);
        }

        public string name
        {
            get => GetNameInternal();
            set => SetNameInternal(value);
        }

        internal virtual string GetNameInternal() => m_Name;
        internal virtual void SetNameInternal(string value) => m_Name = value ?? "";

        public int GetInstanceID() => m_InstanceID;

        public override int GetHashCode() => m_InstanceID;

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, o);
        }

        public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";

        internal static bool IsNullOrDestroyed(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lNull = IsNullOrDestroyed(lhs), rNull = IsNullOrDestroyed(rhs);
            if (lNull && rNull) return true;
            if (lNull || rNull) return false;
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y) => CompareBaseObjects(x, y);
        public static bool operator !=(Object x, Object y) => !CompareBaseObjects(x, y);
        public static implicit operator bool(Object exists) => !IsNullOrDestroyed(exists);

        // ---- Destruction ----

        public static void Destroy(Object obj)
        {
            if (IsNullOrDestroyed(obj)) return;
            World.ScheduleDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNullOrDestroyed(obj)) return;
            World.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNullOrDestroyed(target)) return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_Scene = SceneManagement.SceneManager.DontDestroyOnLoadHandle;
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original) => Instantiate(original, null, false);

        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            if (IsNullOrDestroyed(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return Cloner.Clone(original, parent, instantiateInWorldSpace);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);

        // ---- Finding ----

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in World.FindActive(type)) return o;
            return null;
        }

        // The array is of the asked type, as the engine's is, so that callers may cast it.
        public static Object[] FindObjectsOfType(Type type) => World.ToTypedArray(World.FindActive(type), type);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<Object> found = World.FindActive(typeof(T));
            T[] result = new T[found.Count];
            for (int i = 0; i < found.Count; i++) result[i] = (T)found[i];
            return result;
        }
    }

    public class Component : Object
    {
        [ThreadStatic] internal static GameObject s_PendingOwner;

        internal GameObject m_GameObject;
        internal bool m_Awoken;
        internal bool m_EnableSent;

        public Component()
        {
            m_GameObject = s_PendingOwner;
            s_PendingOwner = null;
        }

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;

        internal override string GetNameInternal() => m_GameObject != null ? m_GameObject.name : base.GetNameInternal();
        internal override void SetNameInternal(string value)
        {
            if (m_GameObject != null) m_GameObject.name = value; else base.SetNameInternal(value);
        }

        public string tag
        {
            get => m_GameObject.tag;
            set => m_GameObject.tag = value;
        }

        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        // Whether this component counts as enabled (Behaviours have their own flag).
        internal virtual bool IsEnabledFlag => true;

        // Hooks for the engine's own components (see the note at the top of this file).
        internal virtual void OnEngineAwake() { }
        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }
        internal virtual void OnEngineDestroy() { }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => m_GameObject.GetComponentInParent<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentsInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        internal override bool IsEnabledFlag => m_Enabled;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy) return;
                if (value) Lifecycle.Activate(this);
                else Lifecycle.Disable(this, false);
            }
        }

        public bool isActiveAndEnabled => !m_Destroyed && m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Lifecycle.AwakeScriptable(so);
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }

        public string text => m_Text;
        public override string ToString() => m_Text;
    }

    // Sent-message lookup: methods found by name whatever their access, most derived first.
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue((type, name), out MethodInfo mi)) return mi;
                mi = null;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        if (m.GetParameters().Length == 0) { mi = m; break; }
                        if (mi == null && m.GetParameters().Length == 1) mi = m;
                    }
                    if (mi != null) break;
                }
                s_Cache[(type, name)] = mi;
                return mi;
            }
        }

        // Calls the message; exceptions are logged and swallowed, like the engine does. Returns false if there was none.
        internal static bool Send(Object target, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo mi = Find(target.GetType(), name);
            if (mi == null) return false;
            ParameterInfo[] ps = mi.GetParameters();
            object[] args;
            if (ps.Length == 0) args = null;
            else if (hasArg && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg))) args = new[] { arg };
            else return false;
            try
            {
                object result = mi.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
            }
            return true;
        }
    }
}
