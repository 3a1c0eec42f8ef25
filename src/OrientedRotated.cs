/*
 * Orientable that sets facing, then rotates the transform by angle minus 90, negated when facing
 * right.
 */
using UnityEngine;

public class OrientedRotated : BaseOrientable {
    //Logic
    public override void SetOrientation(int angle, bool facingRight) {
        transform.SetFacingRight(facingRight);
        angle -= 90;
        if(facingRight) {
            angle = -angle;
        }
        transform.SetRotation(angle);
    }
}
