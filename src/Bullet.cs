/*
 * A projectile fired at initialSpeed along the shot direction, mirrored for a left-facing gun and
 * faster from elite guns. While it can change course and global bullet magnetism is nonzero, each
 * physics step pulls it toward the first magnetic target found, clamps its speed, and leaves
 * coloured afterimages.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class Bullet : BaseProjectile
{
	/// <summary>
	/// Speed cap while magnetized unless a subclass overrides GetMaxMagnetizedSpeed.
	/// </summary>
	private const float DefaultBulletMaxSpeed = 10;
    private const float MinMagneticAfterImageTimePeriod = 0.2f;
    private const float MagneticAfterImageDistancePeriod = 1f;

    [Tooltip("Speed of this bullet when it's shot out of the gun.")]
    public float initialSpeed = 20;

    private TargetTypeEnum[] BaseTargetTypes = new TargetTypeEnum[] { TargetTypeEnum.Actor };

    protected TargetManager _targetManager;
    protected EffectsManager _effectsManager;
    private float _nextMagneticAfterImage;

    protected override void Initialize()
	{
        base.Initialize();
		_targetManager = Managers.Target;
		_effectsManager = Managers.Effects;
	}

	protected override void PhysicsUpdate()
	{
        base.PhysicsUpdate();
		if (CanChangeCourse() && _physicsManager.getBulletMagnetism() != 0)
		{
			ApplyMagnetism();
		}
	}

    public override void ShootFrom(BaseGun gun, Vector2 unaryVector)
    {
        base.ShootFrom(gun, unaryVector);
        Vector2 velocity = initialSpeed * unaryVector;
        velocity = velocity.FlipIfNeeded(!gun.IsFacingRight());
        if (gun.IsElite())
		{
			velocity *= EliteConstants.EliteProjectileSpeedMultiplier;
        }
		SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
		UpdateMaterial();
	}

	protected virtual bool CanChangeCourse()
	{
		return CanMove();
	}

	private void ApplyMagnetism()
	{
		ITarget target = GetMagneticTarget();
		if (target != null)
		{
			Vector2 force = _physicsManager.GetMagneticAcceleration(this, target);
			_rigidbody.AddForceAtPosition(force, GetCenter());
			// Clamped after the force so magnetism cannot push the speed past the cap.
			_rigidbody.velocity = Vector2.ClampMagnitude(_rigidbody.velocity, GetMaxMagnetizedSpeed());

            if (_nextMagneticAfterImage < Time.time)
            {
                CreateMagneticAfterImage(_physicsManager.getBulletMagnetism() > 0);
                // The interval is the smaller of 0.2 s and the time to travel one unit. At speed
                // 10 that is 0.1 s; at speed 2 the 0.5 s result is cut to 0.2 s. At speed 0 the
                // division gives infinity, so 0.2 s applies.
                _nextMagneticAfterImage = Time.time + Mathf.Min(MinMagneticAfterImageTimePeriod, MagneticAfterImageDistancePeriod / GetVelocity().magnitude);
			}
		}
	}

	private ITarget GetMagneticTarget()
	{
		ITarget target = null;
		TargetTypeEnum[] targetTypes = GetTargetTypes();
		// Target types are tried in order, and the first one that yields a target wins.
		for (int i = 0; i < targetTypes.Length && target == null; i++)
		{
			target = _targetManager.GetMagneticTarget(GetPosition(), _faction, targetTypes[i]);
        }
		return target;
	}

    private void CreateMagneticAfterImage(bool attract)
    {
		// Positive magnetism (attraction) uses red tones; zero or negative uses blue.
		var (color, pixelColor) = attract ? (Colors.DarkRed, Colors.Red) : (Colors.DarkBlue, Colors.Blue);
		_effectsManager.CreateAfterimage(_renderer.sprite, GetPosition(), IsFacingRight(), _renderer, zOffset: -1, color, pixelColor);
	}

	protected virtual TargetTypeEnum[] GetTargetTypes()
	{
		return BaseTargetTypes;
	}

    protected virtual float GetMaxMagnetizedSpeed()
    {
        return DefaultBulletMaxSpeed;
    }

    public override bool CanWarp()
    {
        return true;
    }
}
