/*
 * Acts as a physics object that, once given a target, accelerates toward it on each physics step.
 * Homing starts with SetTarget, using the acceleration given by SetHomingAcceleration. Reuse from
 * the pool (OnPop with isNew false) clears homing, acceleration and platform interaction. If the
 * target stops being active while homing, the object removes itself with a dependency reason.
 * Grounded events from the child Groundable drive the animator's Grounded flag.
 */
using UnityEngine;

public class SimplePursuer : PhysicalObject
{
    private static readonly Vector2 MaxVelocity = new Vector2(20f, 20f);

    private const float RemovePlatformCollisionAtSpeed = 3f;

    private Groundable _groundable;
    private Bounds _bounds;
    private bool _homing;
    private ITarget _target;
    private float _acceleration;

    protected override void InitializeBounds()
    {
        base.InitializeBounds();

        // The size is taken from the renderer only once; GetBounds later moves only the center, so
        // later changes in size are not reflected.
        _bounds = _renderer.bounds;
    }

    protected override void Initialize()
    {
        base.Initialize();
        _groundable = GetComponentInChildren<Groundable>();
        _groundable.onGroundedChange += OnGroundedChange;
    }

    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);

        // New instances start with homing off and zero acceleration by field defaults, so only
        // reused ones need this reset.
        if (!isNew)
        {
            _homing = false;
            _groundable.SetPlatformInteraction(Groundable.PlatformInteractionEnum.Default);
            _acceleration = 0f;
        }
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
        if (_homing)
        {
            if (ObjectUtils.IsActive(_target))
            {
                ProcessMovement();
            }
            else
            {
                Remove(RemoveReasonEnum.Dependency);
            }
        }
    }

    private void ProcessMovement()
    {
        // Vector toward the target.
        Vector2 velocity = GetVelocity();
        Vector2 toTarget = _target.GetPosition() - GetPosition();

        // The direction is normalized, so the pull does not depend on distance. Example: with
        // acceleration 10 and fixedDeltaTime 0.02, each step adds 0.2 units/s toward the target. A
        // target at the exact same position gives a zero vector and adds nothing.
        velocity += toTarget.normalized * Time.fixedDeltaTime * _acceleration;
        velocity = velocity.Cap(-MaxVelocity, MaxVelocity);
        SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);

        // Once speed exceeds 3, platforms are ignored, and only OnPop on reuse restores the
        // default interaction.
        if (velocity.magnitude > RemovePlatformCollisionAtSpeed)
        {
            _groundable.SetPlatformInteraction(Groundable.PlatformInteractionEnum.ForceIgnore);
        }
    }

    public void SetTarget(ITarget target)
    {
        _target = target;
        _homing = true;
    }

    public override Bounds GetBounds()
    {
        _bounds.center = transform.position;
        return _bounds;
    }

    private void OnGroundedChange(bool grounded, bool react)
    {
        // Grounded is reported only while the rigidbody is non-kinematic.
        _animator.SetBool("Grounded", (!_rigidbody.isKinematic) && grounded);
    }

    public void SetHomingAcceleration(float acceleration)
    {
        _acceleration = acceleration;
    }
}
