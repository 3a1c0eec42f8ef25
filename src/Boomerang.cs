/*
 * A homing bullet that cycles through Idle, Advancing and Returning. ShootFrom records the gun,
 * its emplacement and the world-space throw direction, enters Advancing, optionally pauses the
 * shooter's animation, and starts a maxTime timer. Each physics step first refreshes the origin
 * and removes the boomerang if neither gun nor emplacement is active. Advancing adds acceleration
 * until maxDistance is exceeded; Returning homes in until it docks. Remove stops the flying sound,
 * resets the state and releases the animation pause.
 */
using UnityEngine;

// Boomerang: travels a certain distance from the origin and then goes back

public class Boomerang : HomingBullet
{
    private enum BoomerangStateEnum
    {
        Idle,
        Advancing,
        Returning
    }

    [Tooltip("Pause parent actor in the throw position until the boomerang has returned?")]
    public bool pauseParent = true;
    [Tooltip("This projectile will start returning if it gets this far from the origin.")]
    public float maxDistance = 10;
    [Tooltip("Acceleration applied to the projectile before it starts returning.")]
    public Vector2 advancingAcceleration;
    [Tooltip("This projectile will start returning if this long elapses since being shot.")]
    public float maxTime = 3;
    [Tooltip("This projectile will be removed if it hasn't returned for this long.")]
    public float maxReturnTime = 3;
    [Tooltip("Acceleration applied to the projectile to make itreturn to its origin point.")]
    public float returnAcceleration = 100;

    [Tooltip("Can this boomerang deal damage on the way back?")]
    public bool canHitOnReturn = true;
    [Tooltip("A returning boomerang will be considered returned when the distance to its origin is smaller than this.")]
    public float dockingDistance = 1;
    [Tooltip("If true, the boomerang is immediately returned (removed) if it overshoots the origin on the trip back.")]
    public bool dockIfOriginOvershot = true;
    [Tooltip("Sound to loop while the boomerang is moving in midair.")]
    public AudioClip flyingSound;

    private IGunEmplacement _parent;
    private Vector2 _originalDirection;
    private Vector2 _origin;
    private BoomerangStateEnum _state;
    private ActorAnimationController _parentAnimationController;
    /// <summary>
    /// Squared once so HasReturned can compare sqrMagnitude without a square root, e.g. 0.5 becomes
    /// 0.25.
    /// </summary>
    private float _squaredDockingDistance;
    private bool _hasReturningParam;
    private Coroutine _boomerangCoroutine;

    protected override void Initialize()
    {
        base.Initialize();
        _squaredDockingDistance = Mathf.Pow(dockingDistance, 2);
    }

    protected void Start()
    {
        // Cached so SetState only drives the Returning bool on animators that define it.
        _hasReturningParam = _animator != null && _animator.HasAnimationParameter(AnimatorConstants.Returning);
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
        if (!UpdateOrigin())
        {
            // label this bullet as dependent on something we can't find.
            Remove(RemoveReasonEnum.Dependency);
            return;
        }

        switch (_state)
        {
            case BoomerangStateEnum.Advancing:
                // Switches to Returning without redirecting velocity; homing then turns the
                // boomerang around.
                if (GetDistanceToOrigin().magnitude > maxDistance)
                {
                    ReturnToOrigin(false);
                    return;
                }
                // Adds advancingAcceleration per fixed step, e.g. (0,-10) at a 0.02 s step adds
                // (0,-0.2) to the velocity.
                SetVelocity(GetVelocity() + advancingAcceleration * Time.fixedDeltaTime, HitStopInteractionEnum.ApplyAfterHitStop);
                break;
            case BoomerangStateEnum.Returning:
                if (HasReturned())
                {
                    Remove(RemoveReasonEnum.Returned);
                    return;
                }
                // Steers toward the origin refreshed this step, so it tracks a moving thrower.
                PhysicsUtils.HomeIn(this, _rigidbody, GetOrigin(), returnAcceleration, maxSpeed);
                break;
        }
    }

    public override void ShootFrom(BaseGun gun, Vector2 direction)
    {
        base.ShootFrom(gun, direction);
        _parent = gun.GetEmplacement();
        // Mirrored for a left-facing gun so the overshoot test in HasReturned uses the real world
        // direction.
        _originalDirection = direction.FlipIfNeeded(!gun.IsFacingRight());
        _origin = gun.GetCenter();
        SetState(BoomerangStateEnum.Advancing);
        if (pauseParent)
        {
            // Remove unsubscribes from this controller and pops the pause again.
            _parentAnimationController = gun.gameObject.GetComponentInParent<ActorAnimationController>();
            _parentAnimationController.PushPause();
            _parentAnimationController.stateChanged += AttackStateChanged;
        }
        if (flyingSound != null)
        {
            Managers.Audio.Play(flyingSound, gameObject, true);
        }
        // If the boomerang is already returning, the callback changes nothing, since
        // ReturnToOrigin only acts on Advancing.
        _boomerangCoroutine = StartCoroutine(TimeUtils.DoAfterSeconds(() =>
        {
            // return because timer ran out
            ReturnToOrigin(false);
        }, maxTime));
    }

    private void ReturnToOrigin(bool immediate)
    {
        // Only the first switch from Advancing starts the maxReturnTime removal timer; later calls
        // can only redirect velocity.
        if (_state == BoomerangStateEnum.Advancing)
        {
            SetState(BoomerangStateEnum.Returning);
            StartCoroutine(TimeUtils.DoAfterSeconds(() =>
            {
                // remove because we have been returning for too long without docking:
                // boomerang probably stuck on terrain
                Remove(RemoveReasonEnum.TimeOut);
            }, maxReturnTime));
        }
        if (immediate)
        {
            // Keeps the current speed but aims it at the origin, e.g. speed 8 with the origin
            // straight left gives (-8,0).
            SetVelocity(GetDistanceToOrigin().normalized * _rigidbody.velocity.magnitude, HitStopInteractionEnum.ApplyAfterHitStop);
        }
    }

    private void SetState(BoomerangStateEnum state)
    {
        _state = state;
        if (_hasReturningParam)
        {
            _animator.SetBool(AnimatorConstants.Returning, state == BoomerangStateEnum.Returning);
        }
    }

    private bool HasReturned()
    {
        Vector2 distanceToOrigin = GetDistanceToOrigin();
        bool hasReturned = distanceToOrigin.sqrMagnitude < _squaredDockingDistance;
        if (!hasReturned && dockIfOriginOvershot)
        {
            // -distanceToOrigin points from the origin to the boomerang. For example, thrown along
            // (1,0) with the boomerang at x=-0.5 relative to the origin, the dot product is -0.5,
            // so it counts as returned.
            hasReturned = Vector2.Dot(-distanceToOrigin, _originalDirection) < 0;
        }
        return hasReturned;
    }

    protected override void OnTriggerEnter2D(Collider2D other)
    {
        // While returning, all contacts are skipped unless canHitOnReturn is set.
        if (_state != BoomerangStateEnum.Returning || canHitOnReturn)
        {
            base.OnTriggerEnter2D(other);
        }
    }

    // returns false if trying to encounter an origin and failed to find one
    private bool UpdateOrigin()
    {
        // Prefers the gun's center and falls back to the emplacement. Returns false only when both
        // are inactive.
        bool updatedSuccessfully = false;
        if (_gun.IsActive())
        {
            _origin = _gun.GetCenter();
            updatedSuccessfully = true;
        }
        else if (_parent.IsActive())
        {
            _origin = _parent.GetCenter();
            updatedSuccessfully = true;
        }
        return updatedSuccessfully;
    }

    private Vector2 GetOrigin()
    {
        return _origin;
    }

    protected Vector2 GetDistanceToOrigin()
    {
        return GetOrigin() - GetCenter();
    }

    protected override bool CanChangeCourse()
    {
        // Homing and magnetism only steer while advancing, never on the way back.
        return _state == BoomerangStateEnum.Advancing && base.CanChangeCourse();
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        if (flyingSound != null)
        {
            Managers.Audio.Stop(flyingSound, gameObject);
        }
        SetState(BoomerangStateEnum.Idle);
        if (pauseParent)
        {
            if (_parentAnimationController != null)
            {
                _parentAnimationController.stateChanged -= AttackStateChanged;
                _parentAnimationController.PopPause();
            }
        }
        base.Remove(reason);
    }

    private void AttackStateChanged(AnimState oldState, AnimState newState)
    {
        // If the shooter's attack animation stops, the boomerang is removed.
        if (pauseParent && newState.IsStopped())
        {
            Remove(RemoveReasonEnum.Dependency);
        }
    }

    protected override void OnContact(GameObject other, OnContactEnum onContact)
    {
        // Contacts only react while advancing, and the base OnContact is never called, so Detonate
        // turns the boomerang back instead of removing it. Pierce counts down _remainingHits: from
        // 2, the first hit leaves 1 and the second returns it. Attach returns it without a hit
        // effect.
        if (_state == BoomerangStateEnum.Advancing)
        {
            bool docks = false;
            bool hasHit = false;
            switch (onContact)
            {
                case OnContactEnum.Pierce:
                    _remainingHits--;
                    hasHit = true;
                    if (_remainingHits <= 0)
                    {
                        docks = true;
                    }
                    break;
                case OnContactEnum.Attach:
                    docks = true;
                    break;
                case OnContactEnum.Detonate:
                    docks = true;
                    hasHit = true;
                    break;
            }
            if (docks)
            {
                ReturnToOrigin(true);
            }
            if (hasHit)
            {
                HitEffect();
            }
        }
    }

    public override void OnIncomingDamage(DamageResult result, IDamageSource source, bool react = true, bool popNumbers = true)
    {
        // Every incoming hit plays the effect; a Destroyed result sends the boomerang straight
        // back.
        HitEffect();
        if (result.effect == DamageEffectEnum.Destroyed)
        {
            ReturnToOrigin(true);
        }
    }

    public override void DampSubmergedSpeed()
    {
        // No underwater damping once destroyed.
        if (!IsDestroyed())
        {
            base.DampSubmergedSpeed();
        }
    }

    protected virtual void HitEffect()
    {
        _effectsManager.HitEffect(GetCenter());
        HitStop(true);
    }

    protected override void SpawnExplosion(RemoveReasonEnum reason)
    {
        // A boomerang that docked spawns no explosion.
        if (reason != RemoveReasonEnum.Returned)
        {
            base.SpawnExplosion(reason);
        }
    }
}
