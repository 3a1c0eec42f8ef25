// Stand-in for the Unity engine's Object.Instantiate copying: a GameObject tree is cloned with its components; the
// fields the engine would serialize (public or [SerializeField], not [NonSerialized]; values, strings, engine values,
// [Serializable] classes and structs, arrays and List<T> of these, references to engine objects) are copied, and
// references to objects inside the cloned tree are pointed at their clones. Fields of the engine's own components are
// all copied. Awake/OnEnable of the clones run once the whole copy is complete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10;
        private static readonly object Skip = new object();
        private static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (original is GameObject go) return CloneTree(go, parent, worldStays, out _);
            if (original is Component comp)
            {
                CloneTree(comp.gameObject, parent, worldStays, out Dictionary<Object, Object> map);
                return map[comp];
            }
            return CloneAsset(original);
        }

        private static Object CloneAsset(Object original)
        {
            Type type = original.GetType();
            Object copy = NewInstance(type);
            CopyFields(original, copy, type, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), 0);
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject so) Lifecycle.AwakeScriptable(so);
            return copy;
        }

        private static Object NewInstance(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return (Object)Activator.CreateInstance(type, true);
            Object o = (Object)RuntimeHelpers.GetUninitializedObject(type);
            o.InitIdentity();
            return o;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, bool worldStays, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            World.BeginDefer();
            GameObject root;
            try
            {
                root = Mirror(original, map, pairs);
                root.name = original.name + "(Clone)";
                foreach ((Component from, Component to) in pairs) CopyFields(from, to, from.GetType(), map, 0);
                if (parent != null && !Object.IsNullOrDestroyed(parent))
                {
                    root.m_Transform.AttachRaw(parent);
                    if (worldStays)
                    {
                        root.m_Transform.position = original.m_Transform.position;
                        root.m_Transform.rotation = original.m_Transform.rotation;
                    }
                }
            }
            finally
            {
                World.EndDefer();
            }
            return root;
        }

        // Builds the copy of the tree: objects, transforms, components (without lifecycle calls; they are queued).
        private static GameObject Mirror(GameObject original, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(original.name);
            copy.m_ActiveSelf = original.m_ActiveSelf;
            copy.layer = original.layer;
            copy.tag = original.tag;
            map[original] = copy;
            if (original.m_Transform is RectTransform)
            {
                copy.ReplaceTransform((RectTransform)copy.Create(original.m_Transform.GetType()));
            }
            copy.m_Transform.CopyFrom(original.m_Transform);
            map[original.m_Transform] = copy.m_Transform;
            foreach (Component c in original.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = copy.Create(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                copy.m_Components.Add(nc);
                World.RegisterComponent(nc);
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (Transform child in original.m_Transform.m_Children)
            {
                if (child.m_GameObject.m_Destroyed) continue;
                GameObject childCopy = Mirror(child.m_GameObject, map, pairs);
                childCopy.m_Transform.AttachRaw(copy.m_Transform);
            }
            foreach (Component c in copy.m_Components)
            {
                if (!(c is Transform)) Lifecycle.Activate(c);
            }
            return copy;
        }

        private static bool IsEngineBase(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
            || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(object) || t == typeof(ValueType);

        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                bool engineType = t.Assembly == EngineAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engineType && !IsSerialized(f)) continue;
                    object value = CopyValue(f.GetValue(from), map, depth, engineType);
                    if (ReferenceEquals(value, Skip)) continue;
                    f.SetValue(to, value);
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral) return false;
#pragma warning disable SYSLIB0050
            if ((f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
#pragma warning restore SYSLIB0050
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        private static bool IsSerializableClass(Type t) =>
            t.IsDefined(typeof(SerializableAttribute), false) && (t.Assembly == EngineAssembly || !IsFrameworkType(t));

        private static bool IsFrameworkType(Type t)
        {
            string n = t.Namespace ?? "";
            return n == "System" || n.StartsWith("System.", StringComparison.Ordinal) || n.StartsWith("Microsoft.", StringComparison.Ordinal);
        }

        // The copy of one value, or Skip when the engine would not copy it (the clone keeps its own initial value).
        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth, bool engineField)
        {
            // A null field of a [Serializable] class stays null here; Unity's serializer has no
            // null for such classes, so there the clone gets a new instance.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum || value is string || value is decimal) return value;
            if (value is Delegate) return Skip;
            if (depth >= MaxDepth) return Skip;
            if (vt.IsArray)
            {
                Array src = (Array)value;
                if (src.Rank != 1) return engineField ? src.Clone() : Skip;
                Array dst = Array.CreateInstance(vt.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    // Nested arrays and lists are copied here too, unlike Unity, which serializes
                    // no array or list whose elements are arrays or lists.
                    object e = CopyValue(src.GetValue(i), map, depth + 1, engineField);
                    if (!ReferenceEquals(e, Skip)) dst.SetValue(e, i);
                }
                return dst;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)value;
                IList dst = (IList)Activator.CreateInstance(vt, src.Count);
                foreach (object item in src)
                {
                    object e = CopyValue(item, map, depth + 1, engineField);
                    dst.Add(ReferenceEquals(e, Skip) ? null : e);
                }
                return dst;
            }
            if (vt.IsValueType)
            {
                if (vt.Assembly == EngineAssembly && !HasReferences(vt)) return value;
                if (!engineField && !IsSerializableClass(vt) && vt.Assembly != EngineAssembly) return Skip;
                object boxed = RuntimeHelpers.GetUninitializedObject(vt);
                CopyFieldsAll(value, boxed, vt, map, depth + 1, vt.Assembly == EngineAssembly || engineField);
                return boxed;
            }
            // Copied as its runtime type; Unity serializes such a field by its declared type, so a
            // derived instance loses its extra fields there.
            if (vt.Assembly == EngineAssembly || IsSerializableClass(vt))
            {
                object copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(vt, true)
                    : RuntimeHelpers.GetUninitializedObject(vt);
                CopyFieldsAll(value, copy, vt, map, depth + 1, vt.Assembly == EngineAssembly || engineField);
                return copy;
            }
            if (engineField)
            {
                if (value is IDictionary dict && vt.GetConstructor(Type.EmptyTypes) != null)
                {
                    IDictionary dst = (IDictionary)Activator.CreateInstance(vt);
                    foreach (DictionaryEntry kv in dict)
                    {
                        object v = CopyValue(kv.Value, map, depth + 1, true);
                        dst[CopyValue(kv.Key, map, depth + 1, true)] = ReferenceEquals(v, Skip) ? null : v;
                    }
                    return dst;
                }
                if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(HashSet<>))
                    return Activator.CreateInstance(vt, value);
                return value;
            }
            return Skip;
        }

        // Fields of a nested class or struct: all of them for the engine's own types, else the serialized ones.
        private static void CopyFieldsAll(object from, object to, Type type, Dictionary<Object, Object> map, int depth, bool all)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!all && !IsSerialized(f)) continue;
                    object value = CopyValue(f.GetValue(from), map, depth, all);
                    if (ReferenceEquals(value, Skip)) continue;
                    f.SetValue(to, value);
                }
            }
        }

        private static readonly Dictionary<Type, bool> s_HasRefs = new Dictionary<Type, bool>();

        private static bool HasReferences(Type vt)
        {
            lock (s_HasRefs)
            {
                if (s_HasRefs.TryGetValue(vt, out bool r)) return r;
                r = false;
                foreach (FieldInfo f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Type ft = f.FieldType;
                    if (ft.IsPrimitive || ft.IsEnum) continue;
                    if (ft.IsValueType && ft != vt && !HasReferences(ft)) continue;
                    r = true;
                    break;
                }
                s_HasRefs[vt] = r;
                return r;
            }
        }
    }
}
