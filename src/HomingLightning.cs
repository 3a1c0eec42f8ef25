/*
 * A lightning bolt whose segment path leans toward a target. The target is picked once, when the
 * bolt is fired. Each next direction becomes the homing turn instead of the base random turn with
 * probability equal to the homing factor, but only while the target is active.
 */
using System.Collections;
using UnityEngine;

public class HomingLightning : Lightning {
	[Header("Targets")]
	[Tooltip("Target types chased by this lightning, in preferential order.")]
	public TargetTypeEnum[] targetTypes = {TargetTypeEnum.Actor, TargetTypeEnum.WeakPoint};
	
	private TargetManager _targetManager;

	protected float _homingFactor;
	private ITarget _target;

	protected override void Initialize() {
		base.Initialize();
		_targetManager = Managers.Target;
	}

	protected override IEnumerator LightningCoroutine() {
		// This override is not an iterator, so the target is picked as soon as ShootFrom calls it,
		// before the base coroutine's first step.
		_target = GetEasiestTarget();
		return base.LightningCoroutine();
	}
	
	private ITarget GetEasiestTarget() {
		ITarget target = null;

		for (int i = 0; i < targetTypes.Length && target == null; ++i) {
			target = _targetManager.GetHomingProjectileTarget(transform.position, DirectionUtils.EnumToUnaryVector(_direction),
				_faction, targetTypes[i]);
		}

		return target;
	}

	protected override Direction GetNextDirection() {
		Direction nextDirection;
		
		// Homing has to be checked prior to a regular turn.
		if (ObjectUtils.IsActive(_target) && Random.value < GetHomingChance()) {
			nextDirection = GetHomingDirection();
		} else {
			nextDirection = base.GetNextDirection();
		}

		return nextDirection;
	}

	private Direction GetHomingDirection() {
		int turn;
		
		float originAngle = DirectionUtils.VectorToAngle360(DirectionUtils.EnumToUnaryVector(_direction));
		float signedAngle = Mathf.DeltaAngle(originAngle, DirectionUtils.VectorToAngle360(_target.GetCenter() - _segmentPosition));
		// Within 30 degrees of the target bearing the path goes straight; otherwise it turns by +1
		// for a positive signed angle and -1 for a negative one. A heading of 0 with the target at
		// 90 gives a turn of 1, and a target at 20 gives 0.
		if (Mathf.Abs(signedAngle) < 30f) {
			turn = 0;
		} else if (signedAngle is > 0 and < 180f) {
			turn = 1;
		} else {
			turn = -1;
		}
		
		return DirectionUtils.TurnDirection(_direction, turn);
	}

	protected virtual float GetHomingChance() {
		return _homingFactor;
	}

	public override void SetHomingFactor(float homingFactor) {
		_homingFactor = homingFactor;
	}
}
