using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class AITargeting : SafeBehaviour, IActorControlComponent {
	[Tooltip("Time elapsed before the AI changes to a new target.")]
	public float retargetInterval = 5;
	[Tooltip("Time that elapses before the AI recalibrates the target's position. \nFor normal enemies this can be the same as the retarget time; for 'smarter' enemies this should be lower.")]
	public float retrackInterval = 5;
	[Tooltip("If true, the AI will never stop; whenever it reaches its target, it will automatically choose a new one.")]
	public bool retargetOnArrival;

	/// <summary>
	/// Sorted by priority through BaseTargetSelector.CompareTo; lower values are tried first.
	/// </summary>
	private List<ITargetSelector> _targetSelectors = new List<ITargetSelector>();

	private TargetManager _targetManager;

	private BaseActor _actor;
	private AIMovement _movement;

	protected ITarget _target;
	private int _currentTargetPriority;
	private bool _isTargetFriendly;
	private bool _faceAwayFromTarget;
	private Vector2 _targetOffset;

	private bool _preventOverlap = true;
	private Vector2 _targetPosition;
	private Vector2 _rawTargetPosition;

	private float _nextRetargetTime;
	private float _nextRetrackTime;
	private float _nextRepriorizeTime;

	private bool _isTargetPositionLocked;
	private Vector2 _lockedTargetPosition;

	protected override void Initialize() {
		base.Initialize();
		_targetManager = Managers.Target;
		_actor = GetComponent<BaseActor>();
		_movement = GetComponent<AIMovement>(false);

		_targetSelectors.AddRange(GetComponentsInChildren<ITargetSelector>());
		_targetSelectors.Sort();
	}

	private void OnEnable() {
		_preventOverlap = true;
	}

	public bool DoPhysicsUpdate() {
		// Recheck target. This is just for attacking.
		if (ShouldRetarget()) {
			Retarget();
		} else if (ShouldRetrack()) {
			Retrack();
		} else if (_nextRepriorizeTime < Time.time) {
			Repriorize();
		}

		// Draw intended target position for convenience.
		Debug.DrawLine(transform.position, GetTargetPosition());
		return false;
	}

	private bool ShouldRetarget() {
		if (_target != null && !_target.IsActive()) {
			return true;
		}
		if (_nextRetargetTime <= Time.time) {
			return true;
		}
		// Arrival counts only the horizontal distance, within 0.8 units.
		if (retargetOnArrival && Mathf.Abs(GetDistanceToTargetPosition().x) < 0.8f) {
			return true;
		}
		return false;
	}

	private bool ShouldRetrack() {
		return _movement != null && Time.time > _nextRetrackTime;
	}

	/// <summary>
	/// This method is called to reselect a target from a list of possible targets.
	/// This happens every retargetInterval seconds.
	/// Which target the enemy is interested in is also affected by priority (target type) and availability
	/// </summary>
	public void Retarget() {
		ReselectTarget(true);
		_nextRetargetTime = Time.time + retargetInterval;
		_nextRetrackTime = Time.time + GetRetrackInterval();
		// Repriorizing is checked every half second between full retargets.
		_nextRepriorizeTime = Time.time + AIConstants.RepriorizeInterval;
	}

	/// <summary>
	/// This method is similar to the Retarget(), the only difference being that it does not change the target.
	/// Instead it updates the target position to the latest information available.
	/// This causes the AI to 'retrack' the target, leading to a more accurate assessment of interesting positions
	/// </summary>
	private void Retrack() {
		if (_target != null && _target.IsActive() && _movement != null) {
			// Tracks where the target was a reaction delay ago, plus the offset.
			SetTargetPosition(_target.GetOldCenter(GetReactionDelay()) + _targetOffset, false);
		}
		_nextRetrackTime = Time.time + GetRetrackInterval();
	}

	private void Repriorize() {
		ReselectTarget(false);
		_nextRepriorizeTime = Time.time + AIConstants.RepriorizeInterval;
	}

	public void ReselectTarget(bool force) {
		bool targetFound = false;
		if (force) {
			// A forced reselect resets the priority so every selector may claim the target.
			_currentTargetPriority = int.MaxValue;
		}
		for (int i = 0; i < _targetSelectors.Count && !targetFound; i++) {
			// Stops at the first selector whose priority doesn't beat the current one and keeps
			// the current target; later selectors have equal or higher values.
			if (_targetSelectors[i].GetPriority() < _currentTargetPriority) {
				if (_targetSelectors[i].Retarget()) {
					_currentTargetPriority = _targetSelectors[i].GetPriority();
					targetFound = true;
				}
			} else {
				targetFound = true;
			}
		}
		// If we didn't find any new target, then use the current position if possible.
		if (force && !targetFound && _movement != null) {
			SetTargetPosition(GetPosition(), true);
		}
	}

	public void SetTarget(ITarget target, bool isFriendly = false, bool faceAwayFromTarget = false) {
		_target = target;
		_isTargetFriendly = isFriendly;
		_faceAwayFromTarget = faceAwayFromTarget;
	}

	public void SetTarget(ITarget target, Vector2 targetOffset, bool isFriendly = false, bool faceAwayFromTarget = false) {
		SetTarget(target, isFriendly, faceAwayFromTarget);
		_targetOffset = targetOffset;
		Retrack();
	}

	public void SetTargetPosition(Vector2 newPosition, bool detachedPosition = true) {
		_rawTargetPosition = newPosition;
		if (detachedPosition) {
			SetTarget(null, false, false);
			_targetOffset = Vector2.zero;
		}
		// Our old reservation is removed first so the overlap check doesn't avoid our own spot.
		_targetManager.UnregisterTargetPosition(_actor);

		// The vertical range is computed from the uncapped x position.
		float minY = _movement.GetMinY(newPosition.x);
		float maxY = Mathf.Max(minY, _movement.GetMaxY());

		// Ensure we don't go offscreen (as this breaks clamping).
		if (_movement != null) {
			newPosition = _movement.CapMovementPosition(newPosition);
		}

		if (_preventOverlap) {
			newPosition = _targetManager.GetNonOverlapTargetPosition(newPosition, minY, maxY);
		}

		// Avoid small shifts in new target position.
		if ((newPosition - _targetPosition).magnitude > 0.5f) {
			_targetPosition = newPosition;
		}
		_targetManager.RegisterTargetPosition(_actor, _targetPosition);
	}

	public Vector2 GetTargetPosition() {
		return !_isTargetPositionLocked ? _targetPosition : _lockedTargetPosition;
	}

	public Vector2 GetRawTargetPosition() {
		return !_isTargetPositionLocked ? _rawTargetPosition : _lockedTargetPosition;
	}

	/// <summary>
	/// Unlocking also resets the locked position to the given value, zero by default.
	/// </summary>
	public void LockTargetPosition(bool lockPosition, Vector2 position = default) {
		_isTargetPositionLocked = lockPosition;
		_lockedTargetPosition = position;
	}

	public bool IsTargetPositionLocked() {
		return _isTargetPositionLocked;
	}

	public ITarget GetTarget() {
		return _target;
	}

	public bool HasEnemyTarget() {
		// A detached target position (SetTargetPosition) leaves no target.
		return !_isTargetFriendly && ObjectUtils.IsActive(_target);
	}

	public bool ShouldFaceTarget() {
		return !_faceAwayFromTarget;
	}

	public Vector2 GetDistanceToTarget() {
		if (ObjectUtils.IsActive(_target)) {
			return _target.GetOldCenter(GetReactionDelay()) - _actor.GetCenter();
		} else {
			return GetDistanceToTargetPosition();
		}
	}

	public Vector2 GetDistanceToTargetPosition() {
		return GetTargetPosition() - _actor.GetCenter();
	}

	public void InitializeTargetFrom(AITargeting other) {
		if (other != null) {
			// Reuses Retrack through SetTarget, so the copied target's position is read at once.
			SetTarget(other._target, other._targetOffset, other._isTargetFriendly, other._faceAwayFromTarget);
		}
	}

	public int GetPriority() {
		return GameConstants.TargetingPriority;
	}

	protected virtual float GetRetrackInterval() {
		return retrackInterval;
	}

	protected virtual float GetReactionDelay() {
		return AIConstants.ReactionDelay;
	}

	public void SetPreventOverlap(bool preventOverlap) {
		_preventOverlap = preventOverlap;
	}
}
