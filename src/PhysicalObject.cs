/*
 * Wraps a Rigidbody2D with custom gravity, water, carry-velocity and state handling, and snapshots
 * rigidbody settings for later restoring. Initialize moves the rigidbody's gravity scale into the
 * object's own gravity and zeroes the engine's, so FixedUpdate applies gravity itself along the
 * gravity direction, after grounded damping and before submerged damping and the speed cap.
 * Submersion is read from the fluid manager each step; changes can splash, cap underwater speed
 * and recalculate gravity and animator speed. Velocity reads and writes exclude the carry
 * velocity, so callers work with motion relative to what carries the object.
 */
using UnityEngine;

/// <summary>
/// Snapshot of velocity, gravity and kinematic flag; Restore always reapplies gravity and the
/// kinematic flag, and velocity only when asked.
/// </summary>
public class PhysicalProperties {
    public Vector2 velocity;
    public float gravity;
    public bool isKinematic;

    public PhysicalProperties(PhysicalObject physObject) {
        velocity = physObject.GetVelocity();
        gravity = physObject.GetGravity();
        isKinematic = physObject.IsKinematic();
    }

    public void Restore(PhysicalObject physObject, bool restoreVelocity = false) {
        physObject.SetGravity(gravity);
        physObject.SetKinematic(isKinematic);
        if (restoreVelocity) {
            physObject.SetVelocity(velocity);
        }
    }
}

public abstract class PhysicalObject : BoundedSpawnable {
    [Tooltip("Does this object cause a splash when it enters or exits a water body?")]
    public bool causeSplash = true;

    protected BaseSceneManager _sceneManager;
    protected PhysicsManager _physicsManager;
    protected SceneComponentsManager _componentsManager;
    protected FluidManager _fluidManager;
    protected CameraManager _cameraManager;
    protected Rigidbody2D _rigidbody;
    protected Rigidbody2D _parentRigidbody;
    protected Animator _animator;
    protected float _submersion;
    protected float _gravity;
    protected Vector2 _gravityDirection = Vector2.down;
    private PhysicalState _physicalState = new PhysicalState();
    protected PhysicalProperties _normalProperties;
    /// <summary>
    /// The last-frame velocity that is recorded in FixedUpdate. Useful for collision detection.
    /// </summary>
    protected Vector2 _lastVelocity;
    /// <summary>
    /// Use this variable when writing to the base class's velocity values.
    /// </summary>
    protected Vector2 _carryVelocity;
    private Vector2 _preGravityVelocity;

    protected override void Initialize() {
        base.Initialize();

        _sceneManager = Managers.Scene;
        _physicsManager = Managers.GetManager<PhysicsManager>(false);
        _componentsManager = Managers.SceneComponents;
        _fluidManager = Managers.Fluid;
        _cameraManager = Managers.Camera;
        _animator = GetComponent<Animator>(false);
        _rigidbody = GetComponent<Rigidbody2D>(false);
        _parentRigidbody = GetComponentInParent<Rigidbody2D>(false, true);

        if (_rigidbody != null) {
            // A kinematic body starts with zero gravity; otherwise its gravity scale becomes the
            // object's base gravity.
            _gravity = _rigidbody.isKinematic ? 0 : _rigidbody.gravityScale;
            // The engine's gravity is switched off so ApplyGravity is the only gravity applied.
            _rigidbody.gravityScale = 0;
            // Taken after the gravity is read, so the snapshot holds the base gravity that
            // RecalculatePhysics later scales.
            _normalProperties = new PhysicalProperties(this);
            RecalculatePhysics();
        }
    }

    public override void SetGameObjectActive(bool active) {
        // Fish will sometimes not get colored if animator is stopped.
        if (_animator != null && !active) {
            _animator.keepAnimatorControllerStateOnDisable = true;
        }

        base.SetGameObjectActive(active);

        if (_animator != null & active) {
            _animator.keepAnimatorControllerStateOnDisable = false;
        }
    }

    public override void OnPop(bool isNew) {
        base.OnPop(isNew);
        // Reused instances clear their physical state and recompute gravity and animator speed
        // from the base snapshot.
        _physicalState.Reset();
        if (!isNew) {
            RecalculatePhysics();
        }
    }

    protected virtual void OnEnable() {
        UpdateSubmersion(true);
    }

    private void UpdateSubmersion(bool initialization) {
        float newSubmersion = _fluidManager.GetSubmersion(GetBounds());

        // Outside initialization, SetSubmersion runs only when the value changed.
        if (initialization || _submersion != newSubmersion) {
            SetSubmersion(newSubmersion, initialization);
        }
    }

    protected virtual void FixedUpdate() {
        PhysicsUpdate();
        UpdateSubmersion(false);
        if (_rigidbody != null) {
            DampGroundedSpeed();
            // Dampening impacts gravity, so do acceleration first.
            ApplyGravity();
            DampSubmergedSpeed();
            CapMaxSpeed();
        }
    }

    protected virtual void PhysicsUpdate() {
        _lastVelocity = GetVelocity();
    }

    public Vector2 GetLastVelocity() {
        return _lastVelocity;
    }

    private void ApplyGravity() {
        // Velocity before this step's gravity, exposed through GetPreGravityVelocity.
        _preGravityVelocity = GetVelocity();
        float gravityFactor = GetGravityFactor();
        if (gravityFactor == 0) {
            // With a gravity factor of zero no gravity is added; instead the velocity goes through
            // SubstractIgnoreSign with the ingravid damping scaled by the step time.
            Vector2 zeroGravity = GetVelocity().SubstractIgnoreSign(PhysicsConstants.IngravidDamping * Time.fixedDeltaTime);
            SetVelocity(zeroGravity);
        } else if (!IsIngravid()) {
            // Acceleration is factor × base gravity × direction × GravityAcceleration; e.g. factor
            // 1, gravity 2 and direction (0, -1) add 2 × GravityAcceleration × fixedDeltaTime
            // downward each step.
            Vector2 gravity = gravityFactor * _gravity * _gravityDirection * PhysicsConstants.GravityAcceleration;
            // In HitStopObject this default write goes to the deferred velocity during a stop, so
            // gravity keeps building up in the velocity resumed afterward.
            SetVelocity(GetVelocity() + gravity * Time.fixedDeltaTime);
        }
    }

    protected virtual float GetGravityFactor() {
        // Without a physics manager the factor is 1.
        return _physicsManager != null ? _physicsManager.GetGravityFactor() : 1;
    }

    public virtual void DampGroundedSpeed() {}

    public virtual void DampSubmergedSpeed() {
        if (GetSubmersion() > 0) {
            // Each axis has its own damp rate, scaled by the step time.
            Vector2 underwaterDampMultiplier = Time.fixedDeltaTime * GetSubmersionDampRate();
            Vector2 vel = GetVelocity();
            vel.x = vel.x.SubstractIgnoreSign(vel.x * underwaterDampMultiplier.x);
            vel.y = vel.y.SubstractIgnoreSign(vel.y * underwaterDampMultiplier.y);
            // Only sinking is limited, to the fluid manager's maximum sink speed; upward speed is
            // untouched here.
            vel.y = Mathf.Max(vel.y, -_fluidManager.GetMaxSinkSpeed(this));
            // Discarded during hit stop, so damping never replaces a deferred velocity.
            SetVelocity(vel, HitStopInteractionEnum.Discard);
        }
    }

    public Vector2 GetSubmersionDampRate() {
        Vector2 moveDampRate = Vector2.zero;
        float submersion = GetSubmersion();
        if (submersion > 0) {
            moveDampRate = _fluidManager.GetDampRate(this, submersion);
        }
        return moveDampRate;
    }    

    public virtual void CapUnderwaterSpeed() {
        SetVelocity(Vector2.ClampMagnitude(GetVelocity(), PhysicsConstants.MaxUnderwaterSpeed), HitStopInteractionEnum.Discard);
    }

    protected virtual void CapMaxSpeed() {
        // During a hit stop in HitStopObject this reads and rewrites the deferred velocity, so the
        // cap also applies to the velocity resumed afterward.
        SetVelocity(GetVelocity().Cap(-PhysicsConstants.MaxVelocity, PhysicsConstants.MaxVelocity));
    }

    public virtual bool CanMove() {
        return !TimeUtils.IsTimeStopped() && gameObject.activeSelf;
    }

    public virtual float GetSubmersion() {
        return _submersion;
    }

    public bool IsUnderground() {
        return _componentsManager.IsUnderground(GetCenter().y);
    }

    public virtual void SetSubmersion(float submersion, bool initialization) {
        float oldSubmersion = _submersion;
        _submersion = submersion;
        // Splashing and underwater capping happen only for an active rigidbody and never during
        // initialization.
        if (_rigidbody.IsActive() && !initialization) {
            if (ShouldCauseSplash(oldSubmersion, submersion) && ShouldCauseSplash(GetVelocity())) {
                _fluidManager.Splash(gameObject, GetBounds());
            }

            if (ShouldCapUnderwaterSpeed(oldSubmersion, submersion)) {
                CapUnderwaterSpeed();
            }
        }
        
        // If a body is totally submerged after a scene is loaded, it is considered initialization because it should sink to the bottom.
        if (initialization || oldSubmersion != _submersion) {
            // Any change in submersion recomputes gravity and animator speed.
            RecalculatePhysics();
        }
    }
    
    private bool ShouldCauseSplash(float oldSubmersion, float newSubmersion) {
        // A splash needs entry from fully dry (0 to above 0) or leaving full submersion (1 to
        // below 1); e.g. 0.4 to 0.6 does not splash.
        return causeSplash &&
            (oldSubmersion == 0 && newSubmersion > 0 ||
            oldSubmersion == 1 && newSubmersion < 1);
    }

    protected virtual bool ShouldCauseSplash(Vector2 velocity) {
        return velocity.magnitude > PhysicsConstants.MinSplashSpeed;
    }

    public virtual bool ShouldCapUnderwaterSpeed(float oldSubmersion, float newSubmersion) {
        // Caps only when going deeper past half; e.g. 0.3 to 0.6 caps, while 0.6 to 0.4 or 0.2 to
        // 0.4 does not.
        return newSubmersion > oldSubmersion && newSubmersion > 0.5f;
    }

    public void RecalculatePhysics() {
        if (_rigidbody != null) {
            // Restores base gravity and kinematic flag, not velocity, before the gravity is
            // rescaled.
            _normalProperties.Restore(this);
            _gravity = CalculateGravity(_normalProperties.gravity);
        }

        if (_animator != null) {
            _animator.speed = GetSpeedFactor();
        }
    }

    protected virtual float CalculateGravity(float baseGravity) {
        if (IsIngravid()) {
            return 0;
        }
        // Blends from base gravity when dry to base × UnderwaterGravityMultiplier when fully
        // submerged; at submersion 0.5 it is halfway between.
        return baseGravity * Mathf.Lerp(1, PhysicsConstants.UnderwaterGravityMultiplier, GetSubmersion());
    }

    public virtual bool IsIngravid() {
        return false;
    }

    public virtual float GetSpeedFactor() {
        return GetState().GetSpeedFactor() * _fluidManager.GetSpeedFactor(this, GetSubmersion());
    }

    public Rigidbody2D GetRigidbody(bool getFromParentIfMissing) {
        // Falls back to the parent's rigidbody only when this object has none and the caller asks
        // for it.
        if (_rigidbody == null & getFromParentIfMissing) {
            return _parentRigidbody;
        }
        return _rigidbody;
    }

    public virtual Vector2 GetVelocity() {
        Vector2 velocity = Vector2.zero;
        if (_rigidbody != null) {
            // Carry velocity is subtracted on read and added on write, so callers work with motion
            // relative to the carrier.
            velocity = _rigidbody.velocity - _carryVelocity;
        }
        return velocity;
    }

    public virtual void SetVelocity(Vector2 velocity, HitStopInteractionEnum onHitStop = HitStopInteractionEnum.ApplyAfterHitStop) {
        if (_rigidbody != null) {
            _rigidbody.velocity = velocity + _carryVelocity;
        }
    }

    public void SetAngularVelocity(float velocity) {
        if (_rigidbody != null) {
            _rigidbody.angularVelocity = velocity;
        }
    }

    public bool IsKinematic() {
        var isKinematic = false;
        if (_rigidbody != null) {
            isKinematic = _rigidbody.isKinematic;
        }
        return isKinematic;
    }

    public void SetKinematic(bool kinematic) {
        if (_rigidbody != null) {
            _rigidbody.isKinematic = kinematic;
        }
    }

    public float GetGravity() {
        return _gravity;
    }

    public float GetOriginalGravity() {
        return _normalProperties.gravity;
    }

    public void SetGravity(float gravity) {
        _gravity = gravity;
    }

    public void SetGravityDirection(Vector2 gravityDirection) {
        // Stored normalized; a zero vector stays zero, which leaves no gravity force.
        _gravityDirection = gravityDirection.normalized;
    }

    public Vector2 GetGravityDirection() {
        return _gravityDirection;
    }

    public virtual ActualDamage GetStompDamage(float speed) {
        // The converted speed is rounded to StompDamageRoundStep and used for both of the first
        // two damage values.
        int damage = DamageConstants.StompDamageConverter.Convert(speed).RoundToStep(DamageConstants.StompDamageRoundStep);
        return new ActualDamage(damage, damage, 0, AttackRangeType.Impact);
    }

    public virtual ActualDamage GetLandingShockwaveDamage(float speed) {
        return null;
    }

    public bool IsOnScreen() {
        return _cameraManager.IsOnScreen(this);
    }

    public virtual bool CanWarp() {
        return false;
    }

    public void WarpTo(Vector2 position) {
        StartCoroutine(WarpCoroutine(position));
    }

    protected virtual System.Collections.IEnumerator WarpCoroutine(Vector2 position) {
        SetCenter(position);
        // OnWarped runs 0.1 s after the position is set.
        yield return new WaitForSeconds(0.1f);
        OnWarped();
    }

    protected virtual void OnWarped() { }

    public void SetCarryVelocity(Vector2 carryVelocity) {
        _carryVelocity = carryVelocity;
    }

    public Vector2 GetPreGravityVelocity() {
        return _preGravityVelocity;
    }

    public bool IsState(PhysicalStateEnum state) {
        return GetState().IsState(state);
    }

    public void SetState(PhysicalStateEnum physicalState, bool state = true) {
        if (physicalState == PhysicalStateEnum.Thrown) {
            // Thrown is refused here and logged, leaving the state unchanged.
            Log.Err("'Thrown' state cannot be set through SetState: please use SetThrown instead.");
            return;
        }
        GetState().SetState(physicalState, state);
    }

    public bool IsClung() {
        return GetState().IsClung();
    }

    public virtual PhysicalState GetState() {
        return _physicalState;
    }
}
