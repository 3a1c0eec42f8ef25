/*
 * Moves a player over a surface in any direction. A stored angle is steered toward the joystick at
 * turnSpeed, and the player moves along it at climb speed scaled by the form's speed factor.
 * Attaching enables drop-down and, on a fresh attach, picks the starting angle from facing;
 * detaching disables drop-down. A voluntary release without pushing down wall-jumps.
 */
using UnityEngine;

public class PlayerSurfaceClimber : BasePlayerClimber
{
	protected override void Initialize()
	{
		base.Initialize();
		this._jump = this._form.GetComponent<PlayerJump>();
	}

	protected override void SetClung(bool clung)
	{
		this._entity.SetState(PhysicalStateEnum.ClungToSurface, clung);
	}

	protected override void ProcessClimbMovement(Vector2i joy)
	{
		bool isMoving = joy.x != 0 || joy.y != 0;
		Vector2 velocity;
		if (isMoving)
		{
			// The angle turns by at most turnSpeed × fixedDeltaTime per step; e.g. 500 °/s at 0.02
			// s allows 10° per step.
			float target = DirectionUtils.VectorToAngle360((Vector2)joy);
			this._angle = DirectionUtils.TurnAngleTowards(this._angle, target, this.turnSpeed * Time.fixedDeltaTime);
			velocity = this.climbSpeed * this._form.GetSpeedFactor() * DirectionUtils.AngleToUnaryVector(this._angle);
		}
		else
		{
			velocity = Vector2.zero;
		}
		this._form.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
		// Facing is kept when moving straight up or down, since velocity.x is then exactly zero.
		if (velocity.x != 0f)
		{
			this._form.SetFacingRight(velocity.x > 0f, false);
		}
		this._form.SetMoving(isMoving);
		this._form.SetAnimatorVelocity(velocity);
		if (isMoving)
		{
			this._animator.SetInteger("Move Angle", DirectionUtils.VectorToLockedAngle(velocity, this._form.IsFacingRight()));
		}
	}

	protected override Collider2D GetClimbDownSurface(float joyX)
	{
		// This climber never offers a surface to climb down onto.
		return null;
	}

	protected override void AttachToSurface(Collider2D surface, Vector2i joy, bool wasAttached = false)
	{
		base.AttachToSurface(surface, joy, wasAttached);
		this._groundable.EnableDropDown(true);
		if (!wasAttached)
		{
			// A re-attach keeps the current angle; a fresh attach starts at 90 or 270 depending on
			// facing.
			this._angle = (this._form.IsFacingRight() ? 90f : 270f);
		}
	}

	protected override void VoluntaryDetach(ButtonPress press)
	{
		base.VoluntaryDetach(press);
		// A joystick y of zero or above, including neutral, triggers a wall jump on release.
		if (press.joystick.y >= 0f)
		{
			this._jump.WallJump(false);
		}
	}

	protected override void DetachFromSurface()
	{
		base.DetachFromSurface();
		this._groundable.EnableDropDown(false);
	}

	public float GetFacingAngle()
	{
		return this._angle;
	}

	[Tooltip("Climbing turn speed, in degrees per second.")]
	public float turnSpeed = 500f;

	protected PlayerJump _jump;

	private float _angle;
}
