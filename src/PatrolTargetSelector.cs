/*
 * Each Retarget flips direction and targets a point 100 units to that side of the current
 * position, so patrols alternate; the first call goes right.
 */
using UnityEngine;

[System.Serializable]
public partial class PatrolTargetSelector : BaseTargetSelector {
    private const float TargetPositionMultiplier = 100;
    private bool _moveRight;

    public override bool Retarget() {
        _moveRight = !_moveRight;

        Vector2 targetPosition = transform.position;
        targetPosition += TargetPositionMultiplier * (_moveRight ? Vector2.right : Vector2.left);

        _targeting.SetTargetPosition(targetPosition);

        return true;
    }
}
