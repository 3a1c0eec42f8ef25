/*
 * Adds upward velocity to an object each physics step in proportion to how far it is submerged,
 * never pushing it past a maximum rising speed. The lift depends on state: destroyed, thrown or
 * normal. Petrified actors get none. An object with no ActorEntity is always buoyant and never
 * counts as thrown.
 */
using UnityEngine;

public class Buoyancy : SafeBehaviour {
    [Tooltip("Upwards velocity per second applied when fully submerged.")]
    public float buoyancy = 40.0f;

    [Tooltip("Upwards velocity per second applied when fully submerged and thrown.")]
    public float thrownBuoyancy = 10.0f;

    [Tooltip("Upwards velocity per second applied when fully submerged and destroyed.")]
    public float deadBuoyancy;

    [Tooltip("If the actor is moving upwards faster than this, don't apply further buoyancy.")]
    public float maxBuoyantSpeed = 5f;

    private PhysicalObject _physicalObject;
    private ActorEntity _entity;

    protected override void Initialize() {
        base.Initialize();

        _physicalObject = GetComponent<PhysicalObject>();
        _entity = GetComponent<ActorEntity>(required: false);
    }

    private void FixedUpdate() {
        if (IsBuoyant()) {
            float submersion = _physicalObject.GetSubmersion();
            Vector2 velocity = _physicalObject.GetVelocity();
            // An object already rising at or above the cap is left alone, so buoyancy never slows
            // a faster upward motion.
            if (submersion > 0 && velocity.y < maxBuoyantSpeed) {
                velocity.y += Time.fixedDeltaTime * GetBuoyancyAcceleration(submersion);
                // Clamps so one step cannot overshoot. Example: velocity 4.5, buoyancy 40 at full
                // submersion and a 0.02 s step gives 4.5 + 0.8 = 5.3, which becomes 5.
                velocity.y = Mathf.Min(velocity.y, maxBuoyantSpeed);
                _physicalObject.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
            }
        }
    }

    private float GetBuoyancyAcceleration(float submersion) {
        float acceleration;

        if (_physicalObject.IsDestroyed()) {
            // Destroyed objects scale by (1 - submersion), so lift is largest when barely
            // submerged and zero when fully under. With deadBuoyancy left at 0 they get no lift at
            // all.
            acceleration = (1f - submersion) * deadBuoyancy;
        } else if (_entity != null && _entity.GetState().IsState(PhysicalStateEnum.Thrown)) {
            acceleration = submersion * thrownBuoyancy;
        } else {
            acceleration = submersion * buoyancy;
        }

        return acceleration;
    }

    private bool IsBuoyant() {
        bool isBuoyant = true;

        if (_entity != null) {
            isBuoyant = !_entity.IsState(PhysicalStateEnum.Petrified);
        }

        return isBuoyant;
    }
}
