/*
 * Ground detection for objects that can stand on something only while thrown; otherwise
 * GetStandingOn returns an empty hit, so the base per-step check treats them as airborne.
 */
using UnityEngine;

public class FlyerGroundable : Groundable {
    private bool _thrown;

    public override void OnStateChanged(PhysicalStateEnum state, bool enabled) {
        base.OnStateChanged(state, enabled);

        if (state == PhysicalStateEnum.Thrown) {
            _thrown = enabled;
        }
    }

    public override RaycastHit2D GetStandingOn() {
        if (!_thrown) {
            return new RaycastHit2D();
        }
        return base.GetStandingOn();
    }
}
