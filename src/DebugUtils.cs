using UnityEngine;

public static class DebugUtils
{
    /// <summary>
    /// Draws the four edges of an axis-aligned box from its two corners; _topLeft and _bottomRight
    /// are shared static scratch values.
    /// </summary>
    public static void DrawRect(Vector2 min, Vector2 max)
    {
        _topLeft.Set(min.x, max.y);
        _bottomRight.Set(max.x, min.y);
        Debug.DrawLine(min, _topLeft);
        Debug.DrawLine(_topLeft, max);
        Debug.DrawLine(max, _bottomRight);
        Debug.DrawLine(_bottomRight, min);
    }

    public static void DrawRect(Bounds bounds)
    {
        DrawRect(bounds.min, bounds.max);
    }

    static Vector2 _topLeft, _bottomRight;
}
