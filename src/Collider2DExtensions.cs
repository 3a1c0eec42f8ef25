using UnityEngine;

/// <summary>
/// Collider bounds in world space and in the collider's own (local) space.
/// </summary>
public static class Collider2DExtensions
{
    public static Bounds GetGlobalBounds(this Collider2D collider)
    {
        return collider.bounds;
    }

    /// <summary>
    /// A box collider's own offset and size. Other shapes give their world bounds moved to the
    /// object's position.
    /// </summary>
    public static Bounds GetLocalBounds(this Collider2D collider)
    {
        BoxCollider2D box = collider as BoxCollider2D;
        if (box != null)
        {
            return new Bounds(box.offset, box.size);
        }
        Bounds bounds = collider.bounds;
        bounds.center -= collider.transform.position;
        return bounds;
    }

    /// <summary>
    /// Only box colliders can be resized; other shapes keep their size.
    /// </summary>
    public static void SetLocalBounds(this Collider2D collider, Bounds bounds)
    {
        BoxCollider2D box = collider as BoxCollider2D;
        if (box != null)
        {
            box.offset = bounds.center;
            box.size = bounds.size;
        }
    }

    /// <summary>
    /// Where the collider's center is relative to the object's position, in world units.
    /// </summary>
    public static Vector2 GetCenterOffset(this Collider2D collider)
    {
        return collider.bounds.center - collider.transform.position;
    }

    /// <summary>
    /// A box collider's own size; other shapes give the size of their world bounds.
    /// </summary>
    public static Vector2 GetSize(this Collider2D collider)
    {
        BoxCollider2D box = collider as BoxCollider2D;
        return box != null ? box.size : (Vector2)collider.bounds.size;
    }

    /// <summary>
    /// Only box colliders can be resized; other shapes keep their size.
    /// </summary>
    public static void SetSize(this Collider2D collider, Vector2 size)
    {
        BoxCollider2D box = collider as BoxCollider2D;
        if (box != null)
        {
            box.size = size;
        }
    }
}
