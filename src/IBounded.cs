using UnityEngine;

/// <summary>
/// Base interface used by multiple utility classes
/// </summary>
public interface IBounded : IComponent {
    /// <summary>
    /// Position and facing queries for utility code.
    /// </summary>
    bool IsActive();
    Vector2 GetPosition();
    Vector2 GetCenter();
    float GetZ();
    Bounds GetBounds();
    bool IsFacingRight();
}
