using UnityEngine;

public static class DebugUtils
{
    /// <summary>
    /// Draws the four edges of an axis-aligned box from its two corners; _a and _b are shared
    /// static scratch values.
    /// </summary>
    public static void DrawRect(Vector2 min, Vector2 max)
    {
        _a.Set(min.x, max.y);
        _b.Set(max.x, min.y);
        Debug.DrawLine(min, _a);
        Debug.DrawLine(_a, max);
        Debug.DrawLine(max, _b);
        Debug.DrawLine(_b, min);
    }

    public static void DrawRect(Bounds bounds)
    {
        DrawRect(bounds.min, bounds.max);
    }

    static Vector2 _a, _b;
}
