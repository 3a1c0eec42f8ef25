// Stand-in for the Unity engine (UnityEngine.GameObject): components, active state, tag, layer and scene of an object.
//
// Message delivery for the rest of the stand-in (e.g. Physics2D trigger and collision messages):
//   GameObject.SendMessageToComponents(GameObject target, string methodName, object argument)
// calls `methodName` (no parameter, or one parameter accepting `argument`) on every MonoBehaviour of `target`,
// including disabled ones, whatever the method's access; exceptions are logged with Debug.LogException.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal int m_Scene;
        internal bool m_IsPrefab;
        private int m_Layer;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_Scene = SceneManagement.SceneManager.ActiveHandle;
            Component.s_PendingOwner = this;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            World.RegisterGameObject(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;

        public int layer
        {
            get => m_Layer;
            // Any value is stored here, unlike Unity, which accepts only layers 0 to 31 and
            // reports an error for others.
            set => m_Layer = value;
        }

        public string tag
        {
            get => m_Tag;
            // A tag that is not defined is stored here as given, unlike Unity, which throws for
            // it.
            set => m_Tag = value ?? "Untagged";
        }

        /// <summary>
        /// A tag that is not defined just gives false here, unlike Unity, which also logs an error
        /// for it.
        /// </summary>
        public bool CompareTag(string tag) => m_Tag == tag;

        public SceneManagement.Scene scene => new SceneManagement.Scene(RootObject.m_IsPrefab ? 0 : RootObject.m_Scene);

        internal GameObject RootObject
        {
            get
            {
                Transform t = m_Transform;
                while (t.m_Parent != null) t = t.m_Parent;
                return t.m_GameObject;
            }
        }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                    if (t.m_Parent == null && t.m_GameObject.m_IsPrefab) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            Lifecycle.ChangeActivation(this, () => m_ActiveSelf = value);
        }

        // ---- Components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null) throw new ArgumentNullException(nameof(componentType));
            if (!typeof(Component).IsAssignableFrom(componentType))
                throw new ArgumentException("AddComponent asking for \"" + componentType.Name + "\" which is not a Component.");
            if (componentType.IsAbstract)
            {
                Debug.LogError("Cannot add component of type '" + componentType.Name + "' because it is abstract.");
                return null;
            }
            if (componentType == typeof(Transform)) return null;
            if (typeof(RectTransform).IsAssignableFrom(componentType))
            {
                if (m_Transform is RectTransform existing) return existing;
                return ReplaceTransform((RectTransform)Create(componentType));
            }
            foreach (RequireComponent req in (RequireComponent[])Attribute.GetCustomAttributes(componentType, typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
                }
            }
            Component c = Create(componentType);
            m_Components.Add(c);
            World.RegisterComponent(c);
            if (activeInHierarchy) Lifecycle.Activate(c);
            return c;
        }

        // Makes a component of the given type owned by this object, without lifecycle calls.
        internal Component Create(Type componentType)
        {
            Component.s_PendingOwner = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(componentType, true);
            }
            catch (System.Reflection.TargetInvocationException e) when (e.InnerException != null)
            {
                Component.s_PendingOwner = null;
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            finally
            {
                Component.s_PendingOwner = null;
            }
            c.m_GameObject = this;
            return c;
        }

        internal RectTransform ReplaceTransform(RectTransform rt)
        {
            Transform old = m_Transform;
            rt.m_GameObject = this;
            rt.CopyFrom(old);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform child in old.m_Children) child.m_Parent = rt;
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            rt.m_Awoken = old.m_Awoken;
            rt.m_EnableSent = old.m_EnableSent;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed) return t;
            }
            return default;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        // The object searched from counts whatever its own state (the game's pool sets up its new objects
        // while they are off: PoolObject.OnRootPop, SkyManager.CreateSky); below it, an object switched
        // off is skipped with its children unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in m_Transform.m_Children)
            {
                if (!includeInactive && !child.m_GameObject.activeSelf) continue;
                T found = child.m_GameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                T found = t.m_GameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(includeInactive, list);
            return list.ToArray();
        }

        private void CollectInChildren<T>(bool includeInactive, List<T> results)
        {
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed) results.Add(t);
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                if (includeInactive || child.m_GameObject.activeSelf) child.m_GameObject.CollectInChildren(includeInactive, results);
            }
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                foreach (Component c in t.m_GameObject.m_Components)
                {
                    if (c is T tc && !c.m_Destroyed) list.Add(tc);
                }
            }
            return list.ToArray();
        }

        // ---- Messages (see the note at the top of this file) ----

        public static void SendMessageToComponents(GameObject target, string methodName, object argument)
        {
            if (IsNullOrDestroyed(target)) return;
            foreach (Component c in target.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed) Messages.Send(mb, methodName, argument, true);
            }
        }
    }
}
