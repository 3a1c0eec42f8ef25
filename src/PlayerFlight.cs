/*
 * Flight control: while the form can move, each axis accelerates toward the joystick's sign,
 * capped by maxSpeed and scaled by speed factor, and idle axes are braked by idleBraking. When it
 * cannot move, actionBraking slows it instead, except during hit stop or the Frictionless or
 * Ultimate states, where velocity is left alone.
 */
using UnityEngine;

/// <summary>
/// Allows the player to fly as normal and do looping manuevers.
/// 
/// Takes direction from the PlayerInput and braking from the PlayerLoopings.
/// </summary>
public class PlayerFlight : BasePlayerFormComponent, IActorControlComponent
{
	[Tooltip("Acceleration applied to the character when actively moving.")]
	public Vector2 acceleration = new Vector2(100f, 100f);
	[Tooltip("Braking applied to the character when idle (not actively moving).")]
	public Vector2 idleBraking = new Vector2(40f, 40f);
	[Tooltip("Braking applied to the character when performing an action.")]
	public Vector2 actionBraking = new Vector2(20f, 20f);
	[Tooltip("Top flight speed.")]
	public Vector2 maxSpeed = new Vector2(20f, 20f);

	public AudioClip flapSound;

	public bool DoPhysicsUpdate()
	{
		if (_form.CanMove())
		{
			ProcessFlight();
		}
		else if (!_form.IsInHitStop() && !_form.IsState(PhysicalStateEnum.Frictionless) && !_form.IsState(PhysicalStateEnum.Ultimate))
		{
			// Brake if interaction is inactive but hitstop inactive and not frictionless
			_form.SetVelocity(PhysicsUtils.Brake(_form.GetVelocity(), actionBraking), HitStopInteractionEnum.ApplyAfterHitStop);
		}
		// Returning false never stops other components from updating this frame.
		return false;
	}

	private void ProcessFlight()
	{
		Vector2i joy = Vector2i.zero;
		Vector2 velocity = _form.GetVelocity();

		if (_form.CanMove())
		{
			joy = _entity.GetInput().GetAxes();
			velocity.x = PhysicsUtils.Accelerate(velocity.x, joy.x.Sign() * acceleration.x, maxSpeed.x, _form.GetSpeedFactor());
			velocity.y = PhysicsUtils.Accelerate(velocity.y, joy.y.Sign() * acceleration.y, maxSpeed.y, _form.GetSpeedFactor());
		}
		// Only horizontal input turns the form, so vertical-only input keeps the current facing.
		if (joy.x == 0)
		{
			velocity.x = PhysicsUtils.Brake(velocity.x, idleBraking.x);
		}
		else
		{
			_form.SetFacingRight(joy.x > 0, false);
		}
		if (joy.y == 0)
		{
			velocity.y = PhysicsUtils.Brake(velocity.y, idleBraking.y);
		}

		// Moving reflects horizontal input only, so flying straight up or down counts as not
		// moving.
		_form.SetMoving(!(joy.x == 0));
		_form.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
		_form.SetAnimatorVelocity(velocity);
	}

	public void PlayFlap()
	{
		_audioManager.Play(flapSound, gameObject);
	}

	public int GetPriority()
	{
		return GameConstants.MovementPriority;
	}
}
