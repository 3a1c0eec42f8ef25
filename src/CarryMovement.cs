/*
 * Passes the velocity of the surface an actor is attached to on to that actor as carry velocity,
 * scaled by a conveyor belt's transfer rate when the surface has one. Attach stores the collider
 * and its PhysicalObject. Both Update and the externally called PhysicsUpdate push the current
 * velocity. Detach, which also runs on disable, clears the link and zeroes the carry velocity.
 */
using UnityEngine;

public class CarryMovement : SafeBehaviour {
    private BaseActor _actor;

    private Collider2D _attachedToCollider;
    private PhysicalObject _attachedToPhysicalObject;
    private float _transferRate = 1f;

    protected override void Initialize() {
        base.Initialize();

        _actor = GetComponentInParent<BaseActor>();
    }

    private void Update() {
        UpdateActorVelocity();
    }

    public void PhysicsUpdate() {
        UpdateActorVelocity();
    }

    private void UpdateActorVelocity() {
        if (_attachedToCollider.IsActive()) {
            _actor.SetCarryVelocity(GetAttachedToVelocity() * _transferRate);
        }
    }

    public void Attach(Collider2D attachedToCollider) {
        if (attachedToCollider == null) {
            Detach();
        } else {
            _attachedToCollider = attachedToCollider;
            _attachedToPhysicalObject = attachedToCollider.attachedRigidbody.GetComponent<PhysicalObject>();
            ConveyorBelt attachedConveyorBelt = _attachedToCollider.GetComponent<ConveyorBelt>();
            // A surface without a conveyor belt transfers its full velocity (rate 1).
            _transferRate = attachedConveyorBelt != null ? attachedConveyorBelt.moveTransferRate : 1f;
        }
    }

    public void Detach() {
        _attachedToCollider = null;
        _attachedToPhysicalObject = null;
        _actor.SetCarryVelocity(Vector2.zero);
    }

    private void OnDisable() {
        Detach();
    }

    private Vector2 GetAttachedToVelocity() {
        Vector2 attachedSpeed = Vector2.zero;

        // A PhysicalObject's pre-gravity velocity is used in preference to the raw rigidbody
        // velocity. A plain rigidbody falls back to its own velocity, and no attachment gives
        // zero.
        if (_attachedToPhysicalObject != null) {
            attachedSpeed = _attachedToPhysicalObject.GetPreGravityVelocity();
        } else if (_attachedToCollider != null) {
            attachedSpeed = _attachedToCollider.attachedRigidbody.velocity;
        }

        return attachedSpeed;
    }
}
