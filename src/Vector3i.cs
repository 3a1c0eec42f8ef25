using System;

/// <summary>
/// Integer 3D vector.
/// </summary>
[Serializable]
public struct Vector3i : IEquatable<Vector3i> {
    public int x;
    public int y;
    public int z;

    public Vector3i(int x, int y, int z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static bool operator ==(Vector3i a, Vector3i b) {
        return a.x == b.x && a.y == b.y && a.z == b.z;
    }

    public static bool operator !=(Vector3i a, Vector3i b) {
        return !(a == b);
    }

    public bool Equals(Vector3i other) {
        return this == other;
    }

    public override bool Equals(object obj) {
        return obj is Vector3i other && this == other;
    }

    public override int GetHashCode() {
        // This is the same prime-and-XOR hash as Vector2i with z added, so equal vectors give
        // equal hashes.
        return (x * 73856093) ^ (y * 19349663) ^ (z * 83492791);
    }

    public override string ToString() {
        return "(" + x + ", " + y + ", " + z + ")";
    }
}
