/*
 * While the entity is shapeshifting, this accelerates the form each fixed step toward
 * shapeshiftVelocity in its facing direction. The x and y components are raised separately and
 * never reduced.
 */
using UnityEngine;

public partial class ShapeshiftBoost : SafeBehaviour {

    public Vector2 shapeshiftVelocity;
    public Vector2 shapeshiftAcceleration;

    private Form _form;
    private ActorEntity _entity;

    protected override void Initialize() {
        base.Initialize();

        _form = this.GetComponent<Form>();
        _entity = _form.GetEntity();
    }

    void FixedUpdate() {
        if (_entity.IsState(PhysicalStateEnum.Shapeshifting)) {
            // Velocity passes through FlipIfNeeded for left-facing forms before the comparison and
            // again when set, so the limits apply in the facing direction.
            bool flipped = !_form.IsFacingRight();

            Vector2 velocity = _form.GetVelocity().FlipIfNeeded(flipped);
            Vector2 acceleration = shapeshiftAcceleration * Time.fixedDeltaTime;

            if (velocity.x < shapeshiftVelocity.x) {
                velocity.x += acceleration.x;
            }
            if (velocity.y < shapeshiftVelocity.y) {
            velocity.y += acceleration.y;
            }

            _form.SetVelocity(velocity.FlipIfNeeded(flipped), HitStopInteractionEnum.ApplyAfterHitStop);
        }
    }
}
