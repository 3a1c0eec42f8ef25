/*
 * Climber for edges tagged "Left Edge" or "Right Edge": while attached, it keeps the player's x on
 * the edge, narrows the climb collider, moves only vertically and turns a jump into a wall jump
 * unless the stick points down. The tag it accepts depends on facing.
 */
using UnityEngine;

public class PlayerEdgeClimber : BasePlayerClimber
{
	protected PlayerJump _jump;

	private Vector2 _attachedColliderSize;
	private Vector2 _detachedColliderSize;

	private const float AttachedClimbColliderWidth = 0.1f;

	protected override void Initialize()
	{
		base.Initialize();
		_jump = _form.GetComponent<PlayerJump>();
		_detachedColliderSize = _climbCollider.size;
		_attachedColliderSize = new Vector2(AttachedClimbColliderWidth, _climbCollider.size.y);
	}

	public override bool DoPhysicsUpdate()
	{
		if (IsClung())
		{
			// Need to snap before forceful detach
			SnapToEdge();
		}
		
		return base.DoPhysicsUpdate();
	}

	protected override void ProcessClimbMovement(Vector2i joy)
	{
		// Velocity is purely vertical: climbSpeed times speed factor times the sign of the input,
		// so climbing up with climbSpeed 10 and factor 1 gives (0, 10).
		_form.SetVelocity(climbSpeed * _form.GetSpeedFactor() * Vector2.up * joy.y.Sign(), HitStopInteractionEnum.ApplyAfterHitStop);
		_form.SetMoving(!(joy.y == 0));
		_animator.SetFloat("Y Speed", joy.y);
	}

	protected override void SetClung(bool clung)
	{
		_entity.SetState(PhysicalStateEnum.ClungToEdge, clung);
	}

	protected override void AttachToSurface(Collider2D surface, Vector2i joy, bool wasAttached = false)
	{
		 base.AttachToSurface(surface, joy, wasAttached);
		
		// Runs after the base call so that GetAttachedTo already returns the new surface.
		SnapToEdge();

		if (!wasAttached)
		{
			// Shrink the collider to avoid hovering
			_climbCollider.size = _attachedColliderSize;
		}
	}

	protected override void VoluntaryDetach(ButtonPress press)
	{
		base.VoluntaryDetach(press);
		if (press.joystick.y >= 0)
		{
			// Jump from the wall
			bool awayFromWall = _form.IsFacingRight() ? press.joystick.x <= 0 : press.joystick.x >= 0;
			_jump.WallJump(awayFromWall);
		}
	}

	protected override void DetachFromSurface()
	{
		base.DetachFromSurface();
		_climbCollider.size = _detachedColliderSize;
	}

	private void SnapToEdge()
	{
		Collider2D attachedTo = GetAttachedTo();
		// Facing right, the edge's min x minus the collider offset is used, e.g. min 5 and offset
		// 0.3 give x 4.7; facing left, max x plus the offset is used.
		float x = _form.IsFacingRight() ? attachedTo.bounds.min.x - _climbCollider.offset.x : attachedTo.bounds.max.x + _climbCollider.offset.x;
		Vector2 position = _form.GetPosition();
		position.x = x;
		_form.SetPosition(position);
	}

	protected override Collider2D GetClimbDownSurface(float joyX)
	{
		var surface = base.GetClimbDownSurface(joyX);
		if (surface != null)
		{
			// After the flip, the facing matches the tag that CanClimbUp accepts, so the
			// forceful-detach check on later frames can keep this surface.
			_form.Flip(false);
		}
		return surface;
	}

	protected override bool CanClimbUp(Collider2D surface)
	{
		string tag = _form.IsFacingRight() ? "Left Edge" : "Right Edge";
		return surface.tag == tag && base.CanClimbUp(surface);
	}

	protected override bool CanClimbDown(Collider2D surface)
	{
		string tag = _form.IsFacingRight() ? "Right Edge" : "Left Edge";
		return surface.tag == tag && base.CanClimbDown(surface);
	}
}
