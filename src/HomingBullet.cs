/*
 * A bullet that steers toward targets picked by the target manager. On each physics step where
 * homing is possible, it revalidates or rescans its target, then either homes in or, failing that,
 * accelerates along its heading; gravity is halved during those steps. Homing stays off while the
 * homing factor is zero, its value after OnPop. ShootFrom raises the factor to 1.3 for elite
 * shooters, reflection quadruples it, and SetHomingFactor sets it directly. SetTarget keeps the
 * target manager's lock-ons in step with the current target.
 */
using UnityEngine;

public class HomingBullet : OrientedBullet {
	/// <summary>
	/// After a scan finds nothing, retargeting pauses for this many seconds.
	/// </summary>
	private const float TargetRescanInterval = 0.2f;
	private const float ReflectedHomingFactor = 4f;
	private const float HomingGravityFactor = 0.5f;

	public enum HomingType {
		Linear,
		Angular,
		ShootingAngle
	}
	
	[Tooltip("Type of acceleration. \nLinear: bullet accelerates directly towards target (may change speed)\nAngular: bullet turns towards target (constant speed).")]
	public HomingType homingType;
	[Tooltip("Maximum speed of this bullet.")]
	public float maxSpeed = 20f;
	[Tooltip("Maximum acceleration of the bullet, in units per second squared.")]
	public float acceleration;
	[Tooltip("If homing type is angular, maximum angular acceleration in degrees per second squared.")]
	public float turnSpeed;
	[Tooltip("Target types that this bullet chases, in preferential order.")]
	public TargetTypeEnum[] targetTypes = { TargetTypeEnum.Actor };
	
	private float _speedFactor;
	private float _homingFactor;
	protected ITarget _target;
	
	private float _stopHomingUntil;

	public override void OnPop(bool isNew) {
		base.OnPop(isNew);
		_homingFactor = 0f;
		_speedFactor = 1f;
		SetTarget(null);
	}

	public override void ShootFrom(BaseGun gun, Vector2 direction) {
		base.ShootFrom(gun, direction);
		
		if (gun.GetDamageSource().GetRootEntity().IsElite()) {
			// Elites' bullets home more and are faster.
			_homingFactor = 1.3f;
			_speedFactor = 1.3f;
		}
		
		Retarget();
	}

	protected override void PhysicsUpdate() {
		if (CanChangeCourse() && CanHomeIn()) {
			RecheckTarget();
			ApplyHomingAcceleration();
		}

		base.PhysicsUpdate();
	}

	protected override float CalculateGravity(float baseGravity) {
		var gravity = base.CalculateGravity(baseGravity);
		
		if (CanChangeCourse() && CanHomeIn()) {
			gravity *= HomingGravityFactor;
		}
		
		return gravity;
	}

	private bool CanHomeIn() {
		// Linear homing requires acceleration above zero; every other homing type requires
		// turnSpeed above zero.
		return _homingFactor > 0f && (homingType == HomingType.Linear ? acceleration > 0f : turnSpeed > 0);
	}

	private bool IsHomingNow() {
		return CanHomeIn() && Time.time > _stopHomingUntil;
	}

	protected virtual void RecheckTarget() {
		if (IsHomingNow() && !HasValidTarget()) {
			Retarget();
			if (_target == null) {
				// With no target found, IsHomingNow stays false for 0.2 s, so both rescanning and
				// HomeIn wait until then.
				_stopHomingUntil = Time.time + TargetRescanInterval;
			}
		}
	}

	protected bool HasValidTarget() {
		return ObjectUtils.IsActive(_target) && _target.IsTargetable() && !_target.IsStealth();
	}

	private void ApplyHomingAcceleration() {
		if (_target != null && IsHomingNow()) {
			HomeIn();

			Debug.DrawLine(transform.position, _target.GetPosition());
		} else if (_rigidbody.isKinematic || GetGravity() == 0f) {
			Accelerate();
		}
	}

	private void Accelerate() {
		var velocity = GetVelocity();
		float speed = velocity.magnitude;
		// Speed grows by acceleration per physics step while under the cap: acceleration 10 at a
		// fixedDeltaTime of 0.02 adds 0.2 per step. A bullet at zero speed has no heading, so it
		// is left alone.
		if (speed > 0 && speed < _speedFactor * maxSpeed) {
			speed += acceleration * Time.fixedDeltaTime;
			velocity = velocity.normalized * speed;
			SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
		}
	}

	private void HomeIn() {
		switch (homingType) {
			case HomingType.Linear:
				PhysicsUtils.HomeIn(this, _rigidbody, _target, _homingFactor * acceleration, _speedFactor * maxSpeed);
				break;
			case HomingType.Angular:
				// Turns at most homing factor times turnSpeed degrees per second, then lets
				// Accelerate restore speed; ShootingAngle has no per-step homing.
				PhysicsUtils.AngularHomeIn(this, _rigidbody, _target, _homingFactor * turnSpeed * Time.fixedDeltaTime);
				Accelerate();
				break;
		}
	}

	public void Retarget() {
		if (CanHomeIn()) {
			SetTarget(GetEasiestTarget());
		} else {
			SetTarget(null);
		}
	}

	public void SetTarget(ITarget newTarget) {
		// Lock-ons are released only from an active old target and added only to an active new
		// one.
		if (_target != newTarget) {
			if (_target != null && _target.IsActive()) {
				_targetManager.RemoveLockOn(this, _target);
			}

			if (newTarget != null && newTarget.IsActive()) {
				_targetManager.AddLockOn(this, newTarget);
			}

			_target = newTarget;
			RecalculatePhysics();
		}
	}

	public override void Remove(RemoveReasonEnum reason) {
		SetTarget(null);
		base.Remove(reason);
	}

	public override void Reflect(IDamageSource newDamageSource, float damageFactor, bool reflectVelocity) {
		// The boost applies only on the first reflection, because base.Reflect marks the bullet as
		// reflected afterward.
		if (!_isReflected) {
			_homingFactor *= ReflectedHomingFactor;
		}

		base.Reflect(newDamageSource, damageFactor, reflectVelocity);
		Retarget();
	}

	private ITarget GetEasiestTarget() {
		ITarget target = null;

		// Target types are tried in array order, and the first type that yields a target wins.
		for (int i = 0; i < targetTypes.Length && target == null; ++i) {
			target = _targetManager.GetHomingProjectileTarget(GetPosition(), GetVelocity(),
				_faction, targetTypes[i]);
		}

		return target;
	}

	public override void SetHomingFactor(float homingFactor) {
		_homingFactor = homingFactor;

		// ShootingAngle bullets are turned once, when the factor is set, by homing factor times
		// turnSpeed with no time step.
		if (homingType == HomingType.ShootingAngle) {
			var target = GetEasiestTarget();
			if (target != null) {
				PhysicsUtils.AngularHomeIn(this, _rigidbody, target, _homingFactor * turnSpeed);
			}
		}
	}

	protected override float GetMaxMagnetizedSpeed() {
		return maxSpeed;
	}

	protected override TargetTypeEnum[] GetTargetTypes() {
		return targetTypes;
	}
}
