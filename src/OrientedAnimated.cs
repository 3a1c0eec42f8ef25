/*
 * Orientable that snaps the requested angle to the closest configured angle, passes it to the
 * animator's Angle integer, and sets facing on the transform.
 */
using UnityEngine;

public class OrientedAnimated : BaseOrientable {
    public int[] angles = new int[] { 0, 45, 90, 135, 180 };

    Animator _animator;

    //Cache
    protected override void Initialize() {
        base.Initialize();
        _animator = GetComponent<Animator>();
    }

    //Logic
    public override void SetOrientation(int angle, bool facingRight) {
        angle = SnapAngle(angle);
        _animator.SetInteger("Angle", angle);
        transform.SetFacingRight(facingRight);
    }

    /// <summary>
    /// Linear search for the smallest absolute difference. With the default angles, 22 snaps to 0
    /// and 23 to 45; an empty array returns 0.
    /// </summary>
    int SnapAngle(int angle) {
        int closest = 0;
        int minDistance = int.MaxValue;
        for (int i = 0; i < angles.Length; i++) {
            int distance = Mathf.Abs(angle - angles[i]);
            if (distance < minDistance) {
                minDistance = distance;
                closest = angles[i];
            }
        }
        return closest;
    }
}
