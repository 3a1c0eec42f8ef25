using UnityEngine;

/// <summary>
/// Lookups of the game's components from a GameObject (usually one hit by a collider), and depth.
/// </summary>
public static class GameObjectExtensions
{
    /// <summary>
    /// The z position follows the sorting: each sorting layer is a hundredth of a unit nearer the
    /// camera than the layer below it, and the order moves within that step, so a lower z is drawn in
    /// front.
    /// </summary>
    private const float LayersPerUnit = 100f;
    private const float SortingOrdersPerLayer = 65536f;

    public static void SetZ(this GameObject gameObject, float z)
    {
        Vector3 position = gameObject.transform.position;
        position.z = z;
        gameObject.transform.position = position;
    }

    public static void SetZ(this GameObject gameObject, int sortingLayerID, int sortingOrder)
    {
        gameObject.SetZ(-(SortingLayer.GetLayerValueFromID(sortingLayerID) + sortingOrder / SortingOrdersPerLayer) / LayersPerUnit);
    }

    /// <summary>
    /// Moves the object in x and y only; the z is its depth, which SetZ manages.
    /// </summary>
    public static void SetPosition(this GameObject gameObject, Vector3 position)
    {
        Transform transform = gameObject.transform;
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    public static Vector2 GetPosition(this GameObject gameObject)
    {
        return gameObject.transform.position;
    }

    /// <summary>
    /// Whether the object is drawn in front of the other one, i.e. has the lower z (see SetZ).
    /// </summary>
    public static bool IsInFrontOf(this GameObject gameObject, GameObject other)
    {
        return gameObject.transform.position.z < other.transform.position.z;
    }

    public static void ResetScale(this GameObject gameObject)
    {
        gameObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The damageable on the object itself or, for an actor's form, the form's entity.
    /// </summary>
    public static IDamageable GetDamageable(this GameObject gameObject)
    {
        IDamageable damageable = gameObject.GetComponent<IDamageable>();
        if (damageable == null)
        {
            Form form = gameObject.GetComponent<Form>();
            if (form != null)
            {
                damageable = form.GetEntity();
            }
        }
        return damageable;
    }

    /// <summary>
    /// The damage source on the object itself or, for an actor's form, the form's entity.
    /// </summary>
    public static IDamageSource GetDamageSource(this GameObject gameObject)
    {
        IDamageSource source = gameObject.GetComponent<IDamageSource>();
        if (source == null)
        {
            Form form = gameObject.GetComponent<Form>();
            if (form != null)
            {
                source = form.GetEntity();
            }
        }
        return source;
    }

    /// <summary>
    /// The target on the object itself or, for an actor's form, the form's entity.
    /// </summary>
    public static ITarget GetTarget(this GameObject gameObject)
    {
        ITarget target = gameObject.GetComponent<ITarget>();
        if (target == null)
        {
            Form form = gameObject.GetComponent<Form>();
            if (form != null)
            {
                target = form.GetEntity();
            }
        }
        return target;
    }

    /// <summary>
    /// The nearest damageable on the object or its parents.
    /// </summary>
    public static IDamageable GetDamageableInParent(this GameObject gameObject)
    {
        return gameObject.GetComponentInParent<IDamageable>();
    }

    public static IAttachable GetAttachable(this GameObject gameObject)
    {
        IAttachable attachable = gameObject.GetComponent<IAttachable>();
        if (attachable == null)
        {
            attachable = gameObject.GetDamageable();
        }
        return attachable;
    }

    /// <summary>
    /// The entity that owns the form the object belongs to (the object itself or a parent). Pass
    /// includeInactive to also search inactive forms, e.g. while a form that is not in use initializes.
    /// </summary>
    public static ActorEntity GetFormEntity(this GameObject gameObject, bool includeInactive = false)
    {
        ActorEntity entity = null;
        Form form = gameObject.GetComponentInParent<Form>(includeInactive);
        if (form != null)
        {
            entity = form.GetEntity();
        }
        if (entity == null)
        {
            entity = gameObject.GetComponentInParent<ActorEntity>(includeInactive);
        }
        return entity;
    }

    /// <summary>
    /// Objects that are not platforms count as Standard.
    /// </summary>
    public static PlatformType GetPlatformType(this GameObject gameObject)
    {
        IPlatform platform = gameObject.GetComponent<IPlatform>();
        return platform != null ? platform.GetPlatformType() : PlatformType.Standard;
    }

    /// <summary>
    /// Adds to the object a copy of each component of the source object (except its Transform), with
    /// the source components' public field values.
    /// </summary>
    public static void CopyComponentsFrom(this GameObject gameObject, GameObject source)
    {
        foreach (Component component in source.GetComponents<Component>())
        {
            if (component is Transform)
            {
                continue;
            }
            System.Type type = component.GetType();
            Component copy = gameObject.AddComponent(type);
            foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                field.SetValue(copy, field.GetValue(component));
            }
        }
    }
}
