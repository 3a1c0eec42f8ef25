/*
 * Freezes a physical object for a short hit stop when it deals or takes damage, then restores its
 * motion. HitStop starts a coroutine that saves velocity, stops or holds the body, pauses the
 * animator and sets the attacker or defender state, waits (vibrating defenders that are not clung)
 * and then ends the stop. While stopped, velocity reads return the saved velocity and writes are
 * applied, deferred or discarded according to their HitStopInteractionEnum, so the object resumes
 * with the last deferred value.
 */
using System.Collections;
using UnityEngine;

public abstract class HitStopObject : PhysicalObject {
    private float _endHitStopTime = -1;
    private Coroutine _hitStopCoroutine;
    private Vector2 _postHitStopVelocity;
    private Vector2 _postHitStopKnockback = Vector2.zero;

    public virtual void OnOutgoingDamage(DamageResult result, IDamageable target) {
        if (result.attackerHitStop) {
            // Only results flagged for attacker hit stop count, and the base duration is 0, so
            // only subclasses overriding GetAttackerHitStopDuration pause on outgoing damage.
            float hitStop = GetAttackerHitStopDuration(target.GetTargetType());
            if (hitStop > 0) {
                HitStop(true, hitStop);
            }
        }
    }

    public bool IsInHitStop() {
        return GetState().IsInHitStop();
    }

    public void HitStop(bool isAttacker, float duration = TimeConstants.DefenderHitStop_Bullet) {
        if (!this.IsActive()) {
            Log.Err(string.Format("Hitstop called on inactive or null object ({0}.", gameObject != null ? gameObject.name : "null"));
            return;
        }

        bool applyHitStop = true;
        if (IsInHitStop()) {
            // A new stop replaces the running one only if it would end later; e.g. with 0.1 s
            // left, a 0.2 s request restarts the stop for 0.2 s, while a 0.05 s request is
            // ignored.
            if (_endHitStopTime < Time.time + duration) {
                StopCoroutine(_hitStopCoroutine);
                // Ending first restores velocity and animator speed, so the new stop saves the
                // real motion rather than the frozen values.
                EndHitStop();
            } else {
                applyHitStop = false;
            }
        }

        if (applyHitStop) {
            _endHitStopTime = Time.time + duration;
            _hitStopCoroutine = StartCoroutine(HitStopCoroutine(isAttacker, duration));
        }
    }

    private IEnumerator HitStopCoroutine(bool isAttacker, float duration) {
        PhysicalStateEnum hitStopState = isAttacker ? PhysicalStateEnum.AttackerHitStop : PhysicalStateEnum.DefenderHitStop;
        StartHitStop(hitStopState);

        // Make the player vibrate when hit. Disable for clung objects because the player can't push them back.
        if (!isAttacker && !IsClung()) {
            yield return VibrateCoroutine(duration, DamageConstants.HitStopVibrationMaxDistance);
        } else {
            yield return new WaitForSeconds(duration);
        }

        EndHitStop();
    }

    protected virtual void StartHitStop(PhysicalStateEnum hitStopState) {
        // A corpse can still be hit stopped (and therefore animate) even after "dying" has ended.
        if (_rigidbody != null) {
            // Saved to be restored when the stop ends.
            _postHitStopVelocity = _rigidbody.velocity;
            Vector2 newVelocity = Vector2.zero;
            // Grounded objects keep their vertical speed; airborne ones are made kinematic so they
            // hang in place.
            if (IsGrounded()) {
                newVelocity.y = _rigidbody.velocity.y;
            } else {
                _rigidbody.isKinematic = true;
            }
            SetVelocity(newVelocity, HitStopInteractionEnum.ApplyImmediately);
        }

        if (_animator != null) {
            _animator.speed = 0;
        }

        // The state is set after the velocity writes above, so those writes are not yet treated as
        // hit-stop writes.
        SetState(hitStopState, true);
    }

    protected virtual void EndHitStop() {
        // Both states are cleared, whichever one started the stop.
        SetState(PhysicalStateEnum.AttackerHitStop, false);
        SetState(PhysicalStateEnum.DefenderHitStop, false);

        if (_animator != null) {
            _animator.speed = GetSpeedFactor();
        }

        if (_rigidbody != null) {
            // A stored knockback takes precedence; otherwise the saved velocity is restored unless
            // it is zero or the object is grabbed.
            if (_postHitStopKnockback != Vector2.zero) {
                SetKnockbackVelocity(_postHitStopKnockback);
            } else if (_postHitStopVelocity != Vector2.zero && !IsState(PhysicalStateEnum.Grabbed)) {
                SetPostHitStopVelocity();
            }

            _postHitStopVelocity = Vector2.zero;
            _postHitStopKnockback = Vector2.zero;
        }
    }

    private void SetPostHitStopVelocity() {
        SetVelocity(_postHitStopVelocity, HitStopInteractionEnum.ApplyImmediately);
        _postHitStopVelocity = Vector2.zero;
    }

    public override Vector2 GetVelocity() {
        // During a stop, reads return the velocity the object will resume with rather than the
        // frozen rigidbody velocity.
        return IsInHitStop() ? _postHitStopVelocity : base.GetVelocity();
    }

    public override void SetVelocity(Vector2 velocity, HitStopInteractionEnum onHitStop = HitStopInteractionEnum.ApplyAfterHitStop) {
        if (IsInHitStop()) {
            switch (onHitStop) {
                case HitStopInteractionEnum.ApplyImmediately:
                    base.SetVelocity(velocity, onHitStop);
                    break;
                case HitStopInteractionEnum.ApplyAfterHitStop:
                    // Deferred writes overwrite each other, so only the last one before the stop
                    // ends is applied.
                    _postHitStopVelocity = velocity;
                    break;
                case HitStopInteractionEnum.Discard:
                    break;
            }
        } else {
            // Outside a stop every write reaches the rigidbody immediately, whatever interaction
            // was requested.
            base.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
        }
    }

    public virtual void SetKnockbackVelocity(Vector2 velocity) {
        // Knockback during a stop is deferred until it ends.
        SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
    }

    public virtual bool IsGrounded() {
        return false;
    }

    protected virtual float GetAttackerHitStopDuration(TargetTypeEnum targetType) {
        return 0;
    }
}
