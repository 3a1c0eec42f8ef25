using UnityEngine;

/// <summary>
/// Shows an element turned towards an angle. Angles run clockwise from up, between 0 (up) and 180 (down),
/// with 90 pointing forward; the facing mirrors them to the left.
/// </summary>
public abstract class BaseOrientable : SafeBehaviour {
    public abstract void SetOrientation(int angle, bool facingRight);

    /// <summary>
    /// Points along the direction: a negative x faces left, e.g. (-1, 0) is angle 90 facing left.
    /// </summary>
    public void SetOrientation(Vector2 direction) {
        SetOrientation(Mathf.RoundToInt(DirectionUtils.VectorToAngle180(direction)), direction.x >= 0f);
    }
}
