/*
 * Per-component versions of the number helpers (clamping, wrap-around, shrinking toward zero and
 * mirroring) for float and integer vectors. It also adds clamping to Bounds, zero-flooring, area
 * and grid distance. Each method returns a new vector and leaves the input as it was.
 */
using UnityEngine;

public static class VectorExtensions
{
    /// <summary>
    /// Each axis is clamped on its own, with the same rule as int Cap: when min &gt; max on an
    /// axis, that axis becomes max.
    /// </summary>
    public static Vector2i Cap(this Vector2i vector, Vector2i min, Vector2i max)
    {
        return new Vector2i(vector.x.Cap(min.x, max.x),
            vector.y.Cap(min.y, max.y));
    }

    public static Vector3i Cap(this Vector3i vector, Vector3i min, Vector3i max)
    {
        return new Vector3i(vector.x.Cap(min.x, max.x),
            vector.y.Cap(min.y, max.y),
            vector.z.Cap(min.z, max.z));
    }

    public static Vector2 Cap(this Vector2 vector, Vector2 min, Vector2 max)
    {
        return new Vector2(vector.x.Cap(min.x, max.x),
            vector.y.Cap(min.y, max.y));
    }

    public static Vector3 Cap(this Vector3 vector, Vector3 min, Vector3 max)
    {
        return new Vector3(vector.x.Cap(min.x, max.x),
            vector.y.Cap(min.y, max.y),
            vector.z.Cap(min.z, max.z));
    }

    public static Vector2 Cap(this Vector2 vector, Bounds bounds)
    {
        // Only x and y of the bounds are used; z is dropped by the Vector2 casts.
        return vector.Cap((Vector2) bounds.min, (Vector2) bounds.max);
    }

    public static Vector2 Loop(this Vector2 vector, Vector2 cap)
    {
        // Each axis wraps into [0, cap) on its own, so every cap component must be positive.
        Vector2 result = vector;
        result.x = result.x.Loop(cap.x);
        result.y = result.y.Loop(cap.y);

        return result;
    }

    public static Vector2 SubstractIgnoreSign(this Vector2 vector, Vector2 other)
    {
        // Each axis moves toward zero by the size of the matching component and stops at zero.
        return new Vector2(
            vector.x.SubstractIgnoreSign(other.x),
            vector.y.SubstractIgnoreSign(other.y));
    }

    public static Vector3 Cap(this Vector3 vector, Bounds bounds)
    {
        return vector.Cap(bounds.min, bounds.max);
    }

    /// <summary>
    /// Mirrors horizontally by negating x only; y and z are kept.
    /// </summary>
    public static Vector2 Flip(this Vector2 vector)
    {
        Vector2 result = vector;
        result.x = -result.x;
        return result;
    }

    public static Vector3 Flip(this Vector3 vector)
    {
        Vector3 result = vector;
        result.x = -result.x;
        return result;
    }

    /// <summary>
    /// Negates x only when flip is true, matching how the display code mirrors left and right.
    /// </summary>
    public static Vector2i FlipIfNeeded(this Vector2i vector, bool flip)
    {
        Vector2i result = vector;
        result.x = result.x.FlipIfNeeded(flip);
        return result;
    }

    public static Vector2 FlipIfNeeded(this Vector2 vector, bool flip)
    {
        Vector2 result = vector;
        result.x = result.x.FlipIfNeeded(flip);
        return result;
    }

    public static Vector3 FlipIfNeeded(this Vector3 vector, bool flip)
    {
        Vector3 result = vector;
        result.x = result.x.FlipIfNeeded(flip);
        return result;
    }

    public static Vector2 EnsurePositive(this Vector2 vector)
    {
        // Negative components become 0 and zero stays 0; this is a floor, not an absolute value.
        return new Vector2(Mathf.Max(0, vector.x), Mathf.Max(0, vector.y));
    }

    public static Vector3 EnsurePositive(this Vector3 vector)
    {
        return new Vector3(Mathf.Max(0, vector.x), Mathf.Max(0, vector.y), Mathf.Max(0, vector.z));
    }

    public static float Area(this Vector2 size)
    {
        return size.x * size.y;
    }

    public static float Area(this Vector3 size)
    {
        return size.x * size.y;
    }
    
    public static Vector3 SubstractIgnoreSign(this Vector3 vector, Vector3 other)
    {
        return new Vector3(
            vector.x.SubstractIgnoreSign(other.x),
            vector.y.SubstractIgnoreSign(other.y),
            vector.z.SubstractIgnoreSign(other.z));
    }

    /// <summary>
    /// Manhattan distance: from (1, 2) to (4, −2) it is 3 + 4 = 7.
    /// </summary>
    public static int GetOrthogonalDistance(this Vector2i origin, Vector2i destination)
    {
        Vector2i delta = destination - origin;
        return Mathf.Abs(delta.x) + Mathf.Abs(delta.y);
    }
}
