/*
 * On start, aims the sibling AIGun along the line from its parent to the gun, mirrored when the
 * gun faces left.
 */
using UnityEngine;

public class GunRadiality : SafeBehaviour
{
    protected void Start()
    {
        AIGun gun = GetComponent<AIGun>();
        Vector2 vector = VectorExtensions.FlipIfNeeded(gun.GetPosition() - transform.parent.GetPosition(), !gun.IsFacingRight());
        int angle = (int)DirectionUtils.VectorToAngle360(vector);
        gun.angle = angle;
    }
}
