/*
 * Dashes the form in the input direction through a three-state cycle: Ready, then Dash while the
 * dash animation plays, then PostDash until the form lands or a form-dependent wait passes.
 * Activation sets the dash, gravity-free and frictionless states, the velocity and the tilt, and
 * starts a coroutine that keeps a dust emitter under the form. When the animation stops, EndDash
 * runs; EndPostDash then returns to Ready and only then starts the cooldown. ShouldActivate also
 * requires Ready, so a new dash cannot start until the whole cycle ends.
 */
using UnityEngine;
using System;
using System.Collections;

public class DashModule : AnimatedActiveModule
{
	[Tooltip("For grounded characters, start dash refresh when they touch the ground OR after this long in midair.")]
	public float postDashDuration_ground = 2;

	[Tooltip("For flying characters, start dash refresh after this long.")]
	public float postDashDuration_flyer = 0.3f;

	public DashSpeed[] dashSpeeds;

	private const float StateCheckPeriod = 0.2f;
	private const float DustEmitterHeight = 0.2f;
	private DashStateEnum _dashState;
	private Emitter _dustEmitter;
	private float _postDashWait;

	public override void SetPlayerForm(PlayerFormModuleHandler moduleHandler, PlayerForm character, int moduleIndex, bool isPassive = false)
	{
		base.SetPlayerForm(moduleHandler, character, moduleIndex, isPassive);
		// Jet movers use the flyer wait, and every other mobility type uses the ground wait, which
		// landing can cut short.
		_postDashWait = character.moveType == MobilityType.Jet ? postDashDuration_flyer : postDashDuration_ground;
	}

	public override ModuleAnimType GetAnimationType()
	{
		return ModuleAnimType.Dash;
	}

	protected override void Activate()
	{
		base.Activate();

		_dashState = DashStateEnum.Dash;
		_playerForm.SetState(PhysicalStateEnum.Dash, true);
		_playerForm.SetState(PhysicalStateEnum.Ingravid, true);
		_playerForm.SetState(PhysicalStateEnum.Frictionless, true);

		Vector2 direction = GetDirection();
		_playerForm.SetVelocity(GetDashVelocity(direction));

		// Subtracting 90 makes the angle relative to straight up. The body leans by half of it,
		// and the thruster gets the full angle, shifted by -90 when facing right and +90 when
		// facing left.
		float angle = DirectionUtils.VectorToAngle180(direction) - 90;
		angle = angle.FlipIfNeeded(_playerForm.IsFacingRight());
		_playerForm.transform.SetClampedRotation(angle / 2);
		_playerForm.SetThrusterRotation(angle + (_playerForm.IsFacingRight() ? -90 : 90));

		StartCoroutine(DashCoroutine());
	}

	protected override bool ShouldActivate()
	{
		return base.ShouldActivate() && _dashState == DashStateEnum.Ready;
	}

	private Vector2 GetDirection()
	{
		Vector2 direction = _entity.GetInput().GetAxes();
		// If there is no hor. input, dash either forward or backward (to avoid dashing down)
		if (direction.x == 0)
		{
			// A straight upward input keeps x at 0. Only neutral or downward input gets a
			// horizontal component: (0,-1) becomes (1,-1) when facing right.
			if (direction.y <= 0)
			{
				direction.x = _playerForm.IsFacingRight() ? 1 : -1;
			}
		}
		// Else, flip to match the received input
		else if (_playerForm.IsFacingRight() != direction.x > 0)
		{
			_playerForm.Flip();
		}
		return direction;
	}

	private Vector2 GetDashVelocity(Vector2 directionVector)
	{
		Vector2 velocity = Vector2.zero;
		Direction direction = DirectionUtils.VectorToEnum(directionVector, _playerForm.IsFacingRight());
		// The velocity stays zero when no entry matches. The loop does not stop, so a later
		// matching entry overrides an earlier one.
		for (int i = 0; i < dashSpeeds.Length; ++i)
		{
			if (dashSpeeds[i].direction == direction)
			{
				velocity = directionVector.normalized * dashSpeeds[i].speed;
			}
		}
		return velocity;
	}

	private IEnumerator DashCoroutine()
	{
		_dustEmitter = _pool.PopFromPool<Emitter>(Managers.Effects.dustEmitter);
		_dustEmitter.SetZ(_playerForm.GetSpriteRenderer(), 1);
		_dustEmitter.transform.SetFacingRight(true);
		UpdateDustEmitter();
		yield return new WaitForEndOfFrame(); // Wait one frame for the AnimationController to reset the facing dir
		_playerForm.StartAfterimageGeneration();
		// The emitter is repositioned every 0.2 seconds while dashing, so between checks it can
		// trail the form.
		while (_dashState == DashStateEnum.Dash)
		{
			UpdateDustEmitter();
			yield return new WaitForSeconds(StateCheckPeriod);
		}
		// The wait ends early as soon as IsGrounded returns true.
		yield return TimeUtils.InterruptibleWait(_postDashWait, _playerForm.IsGrounded);
		EndPostDash();
	}

	private void UpdateDustEmitter()
	{
		Bounds bounds = _playerForm.GetBounds();
		bounds.max = bounds.Bottom() + (Vector2.up * DustEmitterHeight);
		_dustEmitter.SetPosition(bounds.center);
		_dustEmitter.SetScale(bounds.size);
	}

	public override void AnimationStateChanged(AnimState oldState, AnimState newState)
	{
		// Does not call base, so the cooldown that AnimatedActiveModule starts on animation stop
		// is skipped here; the cooldown starts only in EndPostDash.
		if (newState.IsStopped() && _dashState == DashStateEnum.Dash)
		{
			EndDash();
		}
	}

	private void EndDash()
	{
		_playerForm.transform.ResetRotation();
		_playerForm.SetThrusterRotation(0);
		_dashState = DashStateEnum.PostDash;
		_playerForm.SetState(PhysicalStateEnum.Dash, false);
		_playerForm.SetState(PhysicalStateEnum.Ingravid, false);
		_playerForm.SetState(PhysicalStateEnum.Frictionless, false);
		_dustEmitter.Remove(RemoveReasonEnum.TimeOut);
		_dustEmitter = null;
	}

	private void OnDisable()
	{
		if (_dashState == DashStateEnum.Dash)
		{
			EndDash();
		}
		// EndPostDash does nothing unless the state is PostDash. After EndDash, disabling
		// therefore goes straight to Ready, stops the afterimages and applies the cooldown.
		EndPostDash();
	}

	private void EndPostDash()
	{
		if (_dashState == DashStateEnum.PostDash)
		{
			_dashState = DashStateEnum.Ready;
			_playerForm.StopAfterimageGeneration();
			base.SetCooldown(cooldown);
		}
	}

	[Serializable]
	public class DashSpeed
	{
		public Direction direction;
		public float speed;
	}

	private enum DashStateEnum
	{
		Ready,
		Dash,
		PostDash
	}
}
