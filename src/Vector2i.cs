using System;
using UnityEngine;

/// <summary>
/// Integer 2D vector for grid positions (map tiles, menu cells) and input axes. It converts to Vector2
/// implicitly; the conversion from Vector2 is explicit and rounds each component to the nearest integer.
/// </summary>
[Serializable]
public struct Vector2i : IEquatable<Vector2i> {
    public int x;
    public int y;

    public static readonly Vector2i zero = new Vector2i(0, 0);
    public static readonly Vector2i one = new Vector2i(1, 1);
    public static readonly Vector2i up = new Vector2i(0, 1);
    public static readonly Vector2i down = new Vector2i(0, -1);
    public static readonly Vector2i left = new Vector2i(-1, 0);
    public static readonly Vector2i right = new Vector2i(1, 0);

    public Vector2i(int x, int y) {
        this.x = x;
        this.y = y;
    }

    public int sqrMagnitude {
        // This is int arithmetic: a component of 46341 or more overflows the square, since 46341 *
        // 46341 exceeds int.MaxValue.
        get { return x * x + y * y; }
    }

    public float magnitude {
        get { return Mathf.Sqrt(sqrMagnitude); }
    }

    public static float Distance(Vector2i a, Vector2i b) {
        return (a - b).magnitude;
    }

    /// <summary>
    /// True when min &lt;= this &lt; maxExclusive on both axes.
    /// </summary>
    public bool IsWithinBounds(Vector2i min, Vector2i maxExclusive) {
        // For example, with min (0, 0) and maxExclusive (4, 3), the point (3, 2) is inside and (4,
        // 0) is not.
        return x >= min.x && y >= min.y && x < maxExclusive.x && y < maxExclusive.y;
    }

    public static Vector2i operator +(Vector2i a, Vector2i b) {
        return new Vector2i(a.x + b.x, a.y + b.y);
    }

    public static Vector2i operator -(Vector2i a, Vector2i b) {
        return new Vector2i(a.x - b.x, a.y - b.y);
    }

    public static Vector2i operator -(Vector2i a) {
        return new Vector2i(-a.x, -a.y);
    }

    public static Vector2i operator *(Vector2i a, int factor) {
        return new Vector2i(a.x * factor, a.y * factor);
    }

    public static Vector2i operator *(int factor, Vector2i a) {
        return new Vector2i(a.x * factor, a.y * factor);
    }

    /// <summary>
    /// A float factor gives a Vector2 with no rounding back to integers.
    /// </summary>
    public static Vector2 operator *(Vector2i a, float factor) {
        return new Vector2(a.x * factor, a.y * factor);
    }

    public static Vector2 operator *(float factor, Vector2i a) {
        return new Vector2(a.x * factor, a.y * factor);
    }

    /// <summary>
    /// Integer division, truncating towards zero on each axis.
    /// </summary>
    public static Vector2i operator /(Vector2i a, int divisor) {
        // A divisor of 0 throws DivideByZeroException; (-3, 3) / 2 gives (-1, 1).
        return new Vector2i(a.x / divisor, a.y / divisor);
    }

    public static bool operator ==(Vector2i a, Vector2i b) {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(Vector2i a, Vector2i b) {
        return !(a == b);
    }

    public static implicit operator Vector2(Vector2i v) {
        return new Vector2(v.x, v.y);
    }

    public static explicit operator Vector2i(Vector2 v) {
        // RoundToInt returns the even integer for halves, so (2.5, -0.5) becomes (2, 0).
        return new Vector2i(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y));
    }

    public bool Equals(Vector2i other) {
        return this == other;
    }

    public override bool Equals(object obj) {
        return obj is Vector2i other && this == other;
    }

    public override int GetHashCode() {
        // The products wrap on overflow, since C# is unchecked by default, and equal vectors still
        // hash equally.
        return x * 73856093 ^ y * 19349663;
    }

    public override string ToString() {
        return "(" + x + ", " + y + ")";
    }
}
