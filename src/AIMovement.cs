using UnityEngine;

/// <summary>
/// Moves the AI towards its targeting component's target position each physics step, keeping X and
/// Y states separately.
/// </summary>
public class AIMovement : SafeBehaviour, IActorControlComponent {
	public Vector2 acceleration = new Vector2(5, 5);
	public Vector2 maxVelocity = new Vector2(5, 5);
	[Tooltip("Margin from the screen bounds that the AI will respect when moving.")]
	public Vector2 screenBoundsClearance = Vector2.zero;
	[Tooltip("When should the AI change its facing to look at its target?")]
	public FacingBehaviourEnum facingBehaviour;
	public enum FacingBehaviourEnum {
		AlwaysFaceTarget,
		FaceTargetWhenMoving,
		FaceTargetPosition,
		NeverChangeFacing
	}
	/// <summary>
	/// Seconds an axis must stay Stopped before it may accelerate again.
	/// </summary>
	private const float MinStopStateDuration = 0.2f;

	private ActionSceneManager _sceneManager;
	private TerrainManager _terrainManager;
	private SceneComponentsManager _sceneComponentsManager;
	private FluidManager _fluidManager;
	private CameraManager _cameraManager;
	private Bounds _movementBounds;

	private AIEntity _entity;
	private AIForm _form;
	private AIJump _jump;
	private AITargeting _targeting;
	private Rigidbody2D _rigidbody;
	private Animator _animator;

	private MovementStateEnum _xState;
	private MovementStateEnum _yState;
	private float _lastXStop;
	private float _lastYStop;

	private Vector2 _intendedAcceleration;

	// If this is true, the enemy has an X Speed Ratio parameter with which to more smoothly adjust their animations.
	private bool _hasSpeedRatioParameter;

	protected override void Initialize() {
		base.Initialize();
		_sceneManager = Managers.ActionScene;
		_terrainManager = Managers.Terrain;
		_cameraManager = Managers.Camera;
		_sceneComponentsManager = Managers.SceneComponents;
		_fluidManager = Managers.Fluid;

		_form = GetComponent<AIForm>();
		_entity = (AIEntity)_form.GetEntity();
		_targeting = GetComponent<AITargeting>();
		_jump = GetComponent<AIJump>(false);
		_rigidbody = _form.GetRigidbody(true);
		_animator = _form.GetComponent<Animator>(false);
		_movementBounds = _cameraManager.GetCameraBounds();
		// Shrinks the camera bounds by the clearance on each side and then by the entity's size,
		// so the entity's centre stays where the whole body remains on screen.
		_movementBounds.Expand(-screenBoundsClearance * 2);
		// Reduce by entity bounds size so we don't clip off-screen.
		_movementBounds.Expand(-_entity.GetBounds().extents * 2);
		// Clamps the extents at zero so a large clearance or entity can't give negative extents.
		_movementBounds.extents = _movementBounds.extents.Cap(Vector3.zero, Vector3.positiveInfinity);

		// Needs a non-zero max X velocity because the speed ratio divides by it.
		_hasSpeedRatioParameter = maxVelocity.x != 0f && _animator.HasAnimationParameter(AnimatorConstants.XSpeedRatio);
	}

	public bool DoPhysicsUpdate() {
		// We do not track if time is stopped, otherwise we risk exceeding the velocity cap.
		if (TimeUtils.IsTimeStopped() || _sceneManager.GetPlayState() == PlayStateEnum.StageIntro) {
			// Always returns false, so this never reports having consumed the update.
			return false;
		}

		_intendedAcceleration = Vector2.zero;

		if (_form.CanMove()) {
			// Try jumping.
			if (!TryJump()) {
				Track();
			}

			// Then, cap the velocity and update our direction.
			CapVelocity();
			UpdateFacing();
		}

		UpdateMovementState();

		return false;
	}

	private void SetXState(MovementStateEnum state) {
		if (_xState != state) {
			_xState = state;
			if (state == MovementStateEnum.Stopped) {
				_lastXStop = Time.time;
			}
		}
	}

	private void SetYState(MovementStateEnum state) {
		if (_yState != state) {
			_yState = state;
			if (state == MovementStateEnum.Stopped) {
				_lastYStop = Time.time;
			}
		}
	}

	private MovementStateEnum GetXState() {
		return _xState;
	}

	private MovementStateEnum GetYState() {
		return _yState;
	}

	/// <summary>
	/// This is virtual so the drone can override it.
	/// </summary>
	public virtual Vector2 GetAcceleration() {
		return acceleration;
	}

	/// <summary>
	/// This is virtual so the drone can override it.
	/// </summary>
	public virtual Vector2 GetMaxVelocity() {
		return maxVelocity;
	}

	/// <summary>
	/// Get the AI's movement state, which is essentially or'd between the X and Y movement states.
	/// </summary>
	///
	/// <returns>
	/// - Stopped if both X and Y are Stopped.
	/// - Braking if both X and Y are Braking or Stopped, and at least one is Braking.
	/// - Accelerating if one or both are accelerating.
	/// </returns>
	public MovementStateEnum GetMovementState() {
		MovementStateEnum xState = GetXState();
		MovementStateEnum yState = GetYState();
		// Relies on the enum ordering Stopped < Braking < Accelerating, so the larger axis state
		// wins.
		return xState <= yState ? yState : xState;
	}

	private bool TryJump() {
		bool canJump = _jump != null;
		if (canJump) {
			// Uses the raw target position, before screen capping and overlap avoidance.
			Vector2 distanceToTarget = _targeting.GetRawTargetPosition() - _entity.GetCenter();
			canJump = _jump.TryJump(distanceToTarget);
		}

		return canJump;
	}

	private void Track() {
		var acc = GetAcceleration() * _form.GetSpeedFactor();
		if (!CanMoveHorizontally()) {
			acc.x = 0;
		}
		if (!CanMoveVertically()) {
			acc.y = 0;
		}

		Vector2 distanceToTargetPosition = _targeting.GetDistanceToTargetPosition();
		// Prevent oscillation in X/Y axes if we can't move in one direction.
		// This is especially important for hovering/flying AIs.
		distanceToTargetPosition.x = acc.x > 0 ? distanceToTargetPosition.x : 0;
		distanceToTargetPosition.y = acc.y > 0 ? distanceToTargetPosition.y : 0;

		// Check if we're in braking range.
		if (PhysicsUtils.TargetReached(distanceToTargetPosition, _rigidbody.velocity, acc)) {
			_rigidbody.velocity = Vector2.zero;
			SetXState(MovementStateEnum.Stopped);
			SetYState(MovementStateEnum.Stopped);
			return;
		}

		_intendedAcceleration = PhysicsUtils.GetHomingAcceleration(distanceToTargetPosition, _rigidbody.velocity, acc, true);
		Vector2 appliedAcceleration = _intendedAcceleration;
		if (_form.moveType == MobilityType.Ground && _form.IsGrounded()) {
			// Adjust ground grip (this controls acceleration, more or less)
			float groundGrip = _form.GetGroundGrip();
			// Grip scales only x acceleration, for grounded walkers; _intendedAcceleration keeps
			// the ungripped value for the state and animator.
			appliedAcceleration = PhysicsUtils.GetHomingAcceleration(distanceToTargetPosition, _rigidbody.velocity, acc * new Vector2(groundGrip, 1), true);
		}

		// Apply our movement!
		_rigidbody.velocity += appliedAcceleration;
	}

	private void UpdateMovementState() {
		SetXState(CalculateMovementState(_rigidbody.velocity.x, _intendedAcceleration.x));
		SetYState(CalculateMovementState(_rigidbody.velocity.y, _intendedAcceleration.y));
		_form.SetMoving(GetMovementState() != MovementStateEnum.Stopped);

		if (_rigidbody != null && _animator != null) {
			// The animator gets intended acceleration scaled by 10, not the real velocity, except
			// on axes that can't move.
			Vector2 animatorVelocity = _intendedAcceleration * 10;

			if (!CanMoveVertically()) {
				animatorVelocity.y = _rigidbody.velocity.y;
			}
			_form.SetAnimatorVelocity(animatorVelocity);

			if (_hasSpeedRatioParameter) {
				// We want acceleration forward to be a positive ratio; acceleration away from where the AI is facing is negative.
				float speedRatio = _rigidbody.velocity.x / GetMaxVelocity().x;
				speedRatio = speedRatio.FlipIfNeeded(!_form.IsFacingRight());
				_animator.SetFloat(AnimatorConstants.XSpeedRatio, speedRatio);
			}
		}
	}

	private bool CanMoveHorizontally() {
		// Wait a little bit after stopping before we start moving again.
		return Time.time > _lastXStop + MinStopStateDuration && _form.CanMoveHorizontally();
	}

	private bool CanMoveVertically() {
		// Wait a little bit after stopping before we start moving again.
		return Time.time > _lastYStop + MinStopStateDuration && _form.CanMoveVertically();
	}

	private MovementStateEnum CalculateMovementState(float velocity, float acceleration) {
		// Zero acceleration counts as Stopped even while the body still has velocity.
		if (acceleration == 0) {
			return MovementStateEnum.Stopped;
		} else if (velocity.SameSign(acceleration)) {
			return MovementStateEnum.Accelerating;
		} else {
			return MovementStateEnum.Braking;
		}
	}

	/// <summary>
	/// Cap velocity to the character's max velocity, times the character's movement speed modifier.
	/// </summary>
	protected void CapVelocity() {
		var velocity = _form.GetVelocity();
		var _maxVelocity = GetMaxVelocity() * _form.GetSpeedFactor();

		// Axes still in the restart delay are left uncapped.
		if (CanMoveHorizontally()) {
			velocity.x = velocity.x.Cap(-_maxVelocity.x, _maxVelocity.x);
		}
		if (CanMoveVertically()) {
			velocity.y = velocity.y.Cap(-_maxVelocity.y, _maxVelocity.y);
		}

		_entity.SetVelocity(velocity);
	}

	/// <summary>
	/// Cap intended movement position to the enemy's intended area of movement.
	/// This doesn't guarantee that the actual position (with physics adjustments) will *entirely* stay within bounds, but it helps a lot.
	/// </summary>
	public Vector2 CapMovementPosition(Vector2 position) {
		// Bounds follow the camera centre while keeping the size computed once at start-up.
		_movementBounds.center = _cameraManager.GetCameraBounds().center;
		return position.Cap(_movementBounds);
	}

	public float GetMinY(float x) {
		switch (_form.moveType) {
		case MobilityType.Jet:
			return GetMinJetHeight();
		case MobilityType.Hover:
			return GetMinHoverHeight(x);
		case MobilityType.WaterSurface:
			return _fluidManager.GetFluidLevel();
		case MobilityType.Ground:
			return _sceneComponentsManager.GetGroundLevel();
		case MobilityType.Underwater:
		case MobilityType.AirAndUnderwater:
			// Stays 1.5 above the floor reported with these flags.
			return _sceneComponentsManager.GetGroundLevel(true, false) + PhysicsConstants.UnderwaterGroundClearance;
		default:
			Log.Err("Unknown movement type: " + _form.moveType);
			return 0;
		}
	}

	public float GetMaxY() {
		switch (_form.moveType) {
		case MobilityType.Ground:
			return _sceneComponentsManager.GetGroundLevel();
		case MobilityType.WaterSurface:
			return _fluidManager.GetFluidLevel();
		case MobilityType.Underwater:
			// Stays 1.5 below the fluid surface.
			return _fluidManager.GetFluidLevel() - PhysicsConstants.UnderwaterSurfaceClearance;
		case MobilityType.Hover:
		case MobilityType.AirAndUnderwater:
		case MobilityType.Jet:
			return GetMaxFlyerHeight();
		default:
			Log.Err("Unknown movement type: " + _form.moveType);
			return 0;
		}
	}

	public float GetMinJetHeight() {
		// The highest of the three floors wins, so a jet keeps clear of ground, ceiling level and
		// fluid together.
		float minGroundHeight = _sceneComponentsManager.GetGroundLevel() + PhysicsConstants.FlyerGroundClearance;
		float minCeilingHeight = _sceneComponentsManager.GetGroundLevel(true) + PhysicsConstants.FlyerHillClearance;
		float minFluidHeight = _fluidManager.GetFluidLevel() + PhysicsConstants.FlyerWaterClearance;
		return Mathf.Max(minGroundHeight, minCeilingHeight, minFluidHeight);
	}

	public float GetMinHoverHeight(float x) {
		var minGroundHeight = _terrainManager.GetGroundAt(x) + PhysicsConstants.FlyerGroundClearance;
		var minFluidHeight = _fluidManager.GetFluidLevel() + PhysicsConstants.FlyerWaterClearance;
		return Mathf.Max(minGroundHeight, minFluidHeight);
	}

	public float GetMaxFlyerHeight() {
		return _sceneComponentsManager.GetGroundLevel() + PhysicsConstants.MaxFlyerGroundDistance;
	}

	/// <summary>
	/// Update the movement's direction. Uses facingBehaviour to decide how direction is updated.
	/// </summary>
	private void UpdateFacing() {
		bool isMoving = GetMovementState() != MovementStateEnum.Stopped;
		// Facing is left alone while a flip is playing.
		if (_entity.IsState(PhysicalStateEnum.Flipping)) {
			return;
		}

		switch (facingBehaviour) {
		case FacingBehaviourEnum.AlwaysFaceTarget:
			FaceTarget();
			break;
		case FacingBehaviourEnum.FaceTargetWhenMoving:
			if (isMoving) {
				FaceTarget();
			}
			break;
		case FacingBehaviourEnum.FaceTargetPosition:
			if (isMoving) {
				FaceTargetPosition();
			}
			break;
		}
	}

	/// <summary>
	/// Face the AI exactly on the target entity.
	/// </summary>
	public void FaceTarget() {
		var distanceToTarget = _targeting.GetDistanceToTarget();
		// Within one unit horizontally the facing is kept, to stop flicker when the target is
		// right above or below.
		if (Mathf.Abs(distanceToTarget.x) > AIConstants.MinTurnDistance) {
			bool isFacingRight = distanceToTarget.x > 0;
			if (!_targeting.ShouldFaceTarget()) {
				isFacingRight = !isFacingRight;
			}
			_entity.SetFacingRight(isFacingRight, false);
		}
	}
	/// <summary>
	/// Face the AI towards its target position.
	/// </summary>
	public void FaceTargetPosition() {
		Vector2 distanceToTargetPosition = _targeting.GetDistanceToTargetPosition();
		if (Mathf.Abs(distanceToTargetPosition.x) > AIConstants.MinTurnDistance) {
			_entity.SetFacingRight(distanceToTargetPosition.x > 0, false);
		}
	}

	public int GetPriority() {
		return GameConstants.MovementPriority;
	}
}
