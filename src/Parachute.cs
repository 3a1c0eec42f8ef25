/*
 * Slows an airborne owner's fall once it has been falling faster than deploySpeed for longer than
 * deployDelay since it last left the ground. Each physics step, it then caps the downward speed
 * and brakes the horizontal speed. Initialize subscribes to the owner's Groundable so the
 * leave-ground time is recorded, and FixedUpdate reads that time to drive the animator's
 * "Deployed" flag. A trigger contact from a source that can hurt the owner marks the parachute
 * destroyed, plays "Death" and throws the owner, and OnEnable clears both so a re-enabled
 * parachute works again.
 */
using UnityEngine;

public class Parachute : SafeBehaviour {

    #region Attributes

    public Form owner;

    public float deployDelay;

    public float deploySpeed = 1;

    public float maxActorFallSpeed = 2;

    public float actorHorizontalBrakeRate = 0.1f;

    #endregion

    #region Inner Variables

    private Animator _animator;

    private ActorEntity _ownerEntity;

    private Groundable _ownerGroundable;

    private float _lastUngrounded;

    private bool _destroyed;

    #endregion

    #region Unity Methods

    protected override void Initialize() {
        base.Initialize();

        _animator = GetComponent<Animator>();

        _ownerEntity = owner.GetEntity();
        _ownerGroundable = owner.GetComponentInChildren<Groundable>();

        _ownerGroundable.onGroundedChange += OnGroundedChange;
    }

    protected void OnEnable() {
        _destroyed = false;

        _animator.SetBool("Death", false);
    }

    private void FixedUpdate() {
        if (!_destroyed) {
            float velocityY = owner.GetVelocity().y;
            // Being grounded, or unable to take uninterruptible actions, folds the parachute and
            // skips any braking for this step.
            if (owner.IsGrounded() || !owner.CanAct(ActionCategory.Uninterruptible)) {
                _animator.SetBool("Deployed", false);
                return;
            }

            // With deploySpeed 1 and deployDelay 0.5, the parachute deploys only while velocity.y
            // is below -1 and more than half a second has passed since the owner left the ground.
            if (velocityY < -deploySpeed && Time.time > _lastUngrounded + deployDelay) {
                _animator.SetBool("Deployed", true);

                Vector2 velocity = owner.GetVelocity();
                // The amount taken off is velocity.x scaled by the step time and the brake rate,
                // e.g. 10 * 0.02 * 0.1 = 0.02 per step.
                velocity.x = velocity.x.SubstractIgnoreSign(velocity.x * Time.fixedDeltaTime * actorHorizontalBrakeRate);
                // Falls faster than maxActorFallSpeed are clamped to it, while slower falls and
                // upward motion pass through unchanged.
                velocity.y = Mathf.Max(velocity.y, -maxActorFallSpeed);

                owner.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        IDamageSource triggeringSource = collision.gameObject.GetDamageSource();

        if (triggeringSource != null && DamageUtils.CanHurt(triggeringSource, _ownerEntity)) {
            // From here FixedUpdate does nothing until OnEnable resets the flag.
            _destroyed = true;

            _animator.SetBool("Death", true);

            _ownerEntity.SetThrown(true, DamageUtils.GetFactionSource(FactionEnum.Environment));
        }
    }

    #endregion

    #region Events

    //! React when the owner's grounded state changes
    private void OnGroundedChange(bool grounded, bool react) {
	    // Only the moment of leaving the ground is stored; landing is handled by the IsGrounded
	    // check in FixedUpdate.
	    if (!grounded) {
		    _lastUngrounded = Time.time;
		    return;
	    }
    }

    #endregion
}
