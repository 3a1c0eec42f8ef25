/*
 * Ground detection for jumping characters that delays ungrounding by a short grace period, can
 * drop through platforms by switching to the platform-ignoring layer, and attaches a CarryMovement
 * to whatever surface it stands on.
 */
using UnityEngine;

public class JumperGroundable : Groundable {
    private const float UngroundGracePeriod = 0.2f;

    private CarryMovement _carryMovement;
    private float _ungroundTime = -1;
    private bool _droppingDown;

    protected override void Initialize() {
        base.Initialize();

        _carryMovement = gameObject.AddComponent<CarryMovement>();
        // Starts not dropping down, on the default layer.
        EnableDropDown(false);
    }

    public void EnableDropDown(bool dropDown) {
        _droppingDown = dropDown;
        SetPlatformInteraction(dropDown ? PlatformInteractionEnum.ForceIgnore : PlatformInteractionEnum.Default);
    }

    public override bool IsDroppingDown() {
        return _droppingDown;
    }

    protected override bool ShouldChangeGrounded(bool nowGrounded) {
        bool shouldChange = base.ShouldChangeGrounded(nowGrounded);

        // Losing ground must persist: the first miss starts a 0.2 s timer and only a later miss
        // after it elapses ungrounds; regaining ground resets the timer.
        if (shouldChange && !nowGrounded) {
            shouldChange = ShouldUnground();
        } else if (nowGrounded) {
            _ungroundTime = -1;
        }

        return shouldChange;
    }

    private bool ShouldUnground() {
        bool result;

        // A negative time means no timer is running; e.g. a first miss at t = 3.0 sets 3.2, misses
        // before 3.2 return false and the first at or after 3.2 returns true.
        if (_ungroundTime < 0) {
            _ungroundTime = Time.time + UngroundGracePeriod;
            result = false;
        } else if (Time.time < _ungroundTime) {
            result = false;
        } else {
            result = true;
            _ungroundTime = -1;
        }

        return result;
    }

    protected override void SetStandingOn(bool standingOnAnything, RaycastHit2D standingNowOn) {
        base.SetStandingOn(standingOnAnything, standingNowOn);
        if (standingOnAnything) {
            _carryMovement.Attach(standingNowOn.collider);
        } else {
            _carryMovement.Detach();
        }
    }
}
