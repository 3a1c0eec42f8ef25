// The start's stand-in for the scenes' and prefabs' inspector references: no scene or prefab files
// exist, so a component gets what the engine's serializer would have given it. Strings, arrays,
// lists and serializable classes are never null; an object reference becomes a blank placeholder:
// a GameObject carrying the component that the field's type names (a child of the same object, or,
// for a field named as a prefab, a prefab of its own), its own references filled the same way.
// Nothing is drawn: sprites, materials, clips and fonts are blank.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

static class Placeholders
{
    private const int MaxDepth = 4;
    private static readonly Dictionary<Type, Object> Assets = new Dictionary<Type, Object>();
    private static readonly Dictionary<Type, Component> Prefabs = new Dictionary<Type, Component>();

    // Components that a prefab holds beside the one that its field's type names, where the game's
    // code gets them from the same object.
    private static readonly Dictionary<Type, Type[]> Companions = new Dictionary<Type, Type[]>
    {
        { typeof(MusicAudioSource), new[] { typeof(AudioSource) } },
        { typeof(CanvasManager), new[] { typeof(Canvas), typeof(UnityEngine.UI.CanvasScaler) } },
        { typeof(LayerCanvas), new[] { typeof(Canvas) } },
        { typeof(Emitter), new[] { typeof(ParticleSystem), typeof(ParticleSystemRenderer) } },
    };

    private static Component AddWithCompanions(GameObject go, Type type)
    {
        if (Companions.TryGetValue(type, out Type[] companions))
        {
            foreach (Type companion in companions)
            {
                go.AddComponent(companion);
            }
        }
        return go.AddComponent(type);
    }

    /// <summary>A live scene object holding a component of type T, its references filled.</summary>
    public static T Add<T>(GameObject owner) where T : Component
    {
        return (T)Add(owner, typeof(T));
    }

    public static Component Add(GameObject owner, Type type)
    {
        Component component = AddWithCompanions(owner, type);
        Fill(component, 0, new HashSet<Type> { type });
        return component;
    }

    /// <summary>Fills the serialized fields of an object that the builder left empty.</summary>
    public static void Fill(object target, int depth, HashSet<Type> path)
    {
        for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!IsSerialized(field) || !IsEmpty(field.GetValue(target)))
                {
                    continue;
                }
                object value = Make(field.FieldType, field.Name, target as Component, depth, path);
                if (value != null)
                {
                    field.SetValue(target, value);
                }
            }
        }
    }

    private static bool IsSerialized(FieldInfo field)
    {
        if (field.IsInitOnly || field.IsLiteral || field.IsNotSerialized || field.IsDefined(typeof(NonSerializedAttribute)))
        {
            return false;
        }
        return field.IsPublic || field.IsDefined(typeof(SerializeField));
    }

    private static bool IsEmpty(object value)
    {
        return value == null || (value is Object unityObject && unityObject == null);
    }

    private static object Make(Type type, string fieldName, Component owner, int depth, HashSet<Type> path)
    {
        if (type == typeof(string))
        {
            return "";
        }
        if (type.IsArray)
        {
            if (type.GetArrayRank() != 1)
            {
                return null;
            }
            return Array.CreateInstance(type.GetElementType(), 0);
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return Activator.CreateInstance(type);
        }
        if (type == typeof(GameObject))
        {
            return depth < MaxDepth ? Child(owner, fieldName).gameObject : null;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return MakeComponent(type, fieldName, owner, depth, path);
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
        {
            return Asset(type, () =>
            {
                ScriptableObject asset = ScriptableObject.CreateInstance(type);
                Fill(asset, depth + 1, new HashSet<Type>(path) { type });
                return asset;
            });
        }
        if (typeof(Object).IsAssignableFrom(type))
        {
            return type.IsAbstract ? null : Asset(type, () => New(type));
        }
        if (type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type)
            && type.GetConstructor(Type.EmptyTypes) != null && depth < MaxDepth)
        {
            object value = Activator.CreateInstance(type);
            Fill(value, depth + 1, path);
            return value;
        }
        return null;
    }

    private static Object New(Type type)
    {
        if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
        {
            return (Object)Activator.CreateInstance(type, true);
        }
        ConstructorInfo constructor = type.GetConstructors()[0];
        return (Object)constructor.Invoke(Array.ConvertAll(constructor.GetParameters(), p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null));
    }

    private static Object Asset(Type type, Func<Object> create)
    {
        if (!Assets.TryGetValue(type, out Object asset) || asset == null)
        {
            asset = create();
            asset.name = type.Name;
            Assets[type] = asset;
        }
        return asset;
    }

    private static Component MakeComponent(Type type, string fieldName, Component owner, int depth, HashSet<Type> path)
    {
        if (type.IsAbstract || type.IsInterface || depth >= MaxDepth || path.Contains(type))
        {
            return null;
        }
        if (type == typeof(Transform) || type == typeof(RectTransform))
        {
            return Child(owner, fieldName);
        }
        var deeper = new HashSet<Type>(path) { type };
        if (fieldName.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || owner == null)
        {
            if (!Prefabs.TryGetValue(type, out Component prefab) || prefab == null)
            {
                GameObject go = EngineLoop.CreatePrefab(type.Name);
                go.AddComponent<RectTransform>();
                prefab = AddWithCompanions(go, type);
                Prefabs[type] = prefab;
                Fill(prefab, depth + 1, deeper);
            }
            return prefab;
        }
        Transform child = Child(owner, fieldName);
        Component component = AddWithCompanions(child.gameObject, type);
        Fill(component, depth + 1, deeper);
        return component;
    }

    private static Transform Child(Component owner, string fieldName)
    {
        var go = new GameObject(fieldName, typeof(RectTransform));
        if (owner != null)
        {
            go.transform.SetParent(owner.transform, false);
        }
        return go.transform;
    }
}
