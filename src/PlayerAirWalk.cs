/*
 * Gives lateral control while airborne, skipped when the form cannot move, is grounded or clings
 * to an edge; with no sideways input the horizontal velocity is left as it is, not braked.
 */
using UnityEngine;

public class PlayerAirWalk : BasePlayerFormComponent, IActorControlComponent
{
	[Range(0, 100), Tooltip("Acceleration applied when moving laterally in midair.")]
	public float airAcceleration = 25f;
	[Tooltip("Make the player change their facing when moving in midair.")]
	public bool midairFacing = true;
	[Range(0, 50), Tooltip("Maximum midair lateral speed.")]
	public float maxMidairSpeed = 5f;

	public bool DoPhysicsUpdate()
	{
		if (_form.CanMove() && !_form.IsGrounded() && !_entity.IsState(PhysicalStateEnum.ClungToEdge))
		{
			Vector2 velocity = _form.GetVelocity();
			Vector2i joy = _entity.GetInput().GetAxes();
			if (joy.x != 0)
			{
				// Acceleration uses only the sign of the input, toward a cap of maxMidairSpeed,
				// scaled by the form's speed factor.
				velocity.x = PhysicsUtils.Accelerate(velocity.x, joy.x.Sign() * airAcceleration, maxMidairSpeed, _form.GetSpeedFactor());
				_form.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
				if (midairFacing)
				{
					_form.SetFacingRight(joy.x > 0, false);
				}
			}
			_form.SetMoving(velocity.x != 0f || velocity.y != 0f);
			_form.SetAnimatorVelocity(velocity);
		}
		return false;
	}

	public int GetPriority()
	{
		return GameConstants.MovementPriority;
	}
}
