using UnityEngine;

/// <summary>
/// Named points of 2D bounds, and overlap and distance helpers.
/// </summary>
public static class BoundsExtensions
{
    /// <summary>
    /// Middle of the bottom edge.
    /// </summary>
    public static Vector2 Bottom(this Bounds bounds)
    {
        return new Vector2(bounds.center.x, bounds.min.y);
    }

    public static Vector2 Top(this Bounds bounds)
    {
        return new Vector2(bounds.center.x, bounds.max.y);
    }

    /// <summary>
    /// Middle of the left edge.
    /// </summary>
    public static Vector2 Left(this Bounds bounds)
    {
        return new Vector2(bounds.min.x, bounds.center.y);
    }

    public static Vector2 Right(this Bounds bounds)
    {
        return new Vector2(bounds.max.x, bounds.center.y);
    }

    public static Vector2 TopLeft(this Bounds bounds)
    {
        return new Vector2(bounds.min.x, bounds.max.y);
    }

    public static Vector2 BottomRight(this Bounds bounds)
    {
        return new Vector2(bounds.max.x, bounds.min.y);
    }

    /// <summary>
    /// The part that lies in both bounds. Bounds that do not overlap give an empty box at the edge of
    /// the first one nearest the second.
    /// </summary>
    public static Bounds Intersection(this Bounds bounds, Bounds other)
    {
        Vector3 min = Vector3.Max(bounds.min, other.min);
        Vector3 max = Vector3.Min(bounds.max, other.max);
        Bounds result = new Bounds();
        result.SetMinMax(Vector3.Min(min, max), max);
        return result;
    }

    /// <summary>
    /// 1 inside the bounds, falling linearly to 0 at maxDistance from them (2D distance); e.g. a point
    /// 5 units outside with maxDistance 20 gives 0.75.
    /// </summary>
    public static float GetDistanceMultiplier(this Bounds bounds, Vector2 position, float maxDistance)
    {
        Vector2 closest = new Vector2(Mathf.Clamp(position.x, bounds.min.x, bounds.max.x), Mathf.Clamp(position.y, bounds.min.y, bounds.max.y));
        float distance = Vector2.Distance(closest, position);
        return Mathf.Clamp01(1f - distance / maxDistance);
    }

    /// <summary>
    /// Same center and size to within a thousandth of a unit on every axis.
    /// </summary>
    public static bool NearlySame(this Bounds bounds, Bounds other)
    {
        const float Tolerance = 0.001f;
        Vector3 centerDifference = bounds.center - other.center;
        Vector3 sizeDifference = bounds.size - other.size;
        return Mathf.Abs(centerDifference.x) <= Tolerance && Mathf.Abs(centerDifference.y) <= Tolerance && Mathf.Abs(centerDifference.z) <= Tolerance
            && Mathf.Abs(sizeDifference.x) <= Tolerance && Mathf.Abs(sizeDifference.y) <= Tolerance && Mathf.Abs(sizeDifference.z) <= Tolerance;
    }
}
