/// <summary>
/// Walks up the chain of damage sources (a bullet to its gun to the actor holding it). Sub-entities
/// lead on to the entity they belong to unless traverseSubEntities is false.
/// </summary>
public static class DamageSourceExtensions
{
    /// <summary>
    /// The last source in the chain; the source itself when it has no parent.
    /// </summary>
    public static IDamageSource GetRootDamageSource(this IDamageSource source, bool traverseSubEntities = true)
    {
        IDamageSource root = source;
        IDamageSource parent = IsGone(source) ? null : source.GetParentDamageSource(traverseSubEntities);
        while (!IsGone(parent))
        {
            root = parent;
            parent = parent.GetParentDamageSource(traverseSubEntities);
        }
        return root;
    }

    /// <summary>
    /// The entity nearest the root of the chain, or null when no source in it is an entity (e.g. a
    /// hazard's lightning).
    /// </summary>
    public static IEntity GetRootEntity(this IDamageSource source, bool traverseSubEntities = true)
    {
        IEntity entity = null;
        IDamageSource current = source;
        while (!IsGone(current))
        {
            if (current is IEntity currentEntity)
            {
                entity = currentEntity;
            }
            current = current.GetParentDamageSource(traverseSubEntities);
        }
        return entity;
    }

    /// <summary>
    /// Null, or an engine object that was destroyed. Sources that are plain objects (faction
    /// sources) count as present.
    /// </summary>
    private static bool IsGone(IDamageSource source)
    {
        UnityEngine.Object engineObject = source as UnityEngine.Object;
        return source == null || (engineObject is not null && engineObject == null);
    }
}
