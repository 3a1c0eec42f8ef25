/*
 * Weapon module that also pushes the form at a fixed velocity and keeps the dash, gravity-free and
 * frictionless states on until the animation stops.
 */
using UnityEngine;

public class DashWeaponModule : WeaponModule
{
	public Vector2 dashVelocity = new Vector2(20, 0);

	protected override void Activate()
	{
		base.Activate();
  
		_playerForm.SetState(PhysicalStateEnum.Dash, true);
		_playerForm.SetState(PhysicalStateEnum.Ingravid, true);
		_playerForm.SetState(PhysicalStateEnum.Frictionless, true);
		_playerForm.SetVelocity(dashVelocity.FlipIfNeeded(!_playerForm.IsFacingRight()));
	}

	public override void AnimationStateChanged(AnimState oldState, AnimState newState)
	{
		base.AnimationStateChanged(oldState, newState);
		if (newState.IsStopped())
		{
			// These states are cleared only here, when the animation stops.
			_playerForm.SetState(PhysicalStateEnum.Dash, false);
			_playerForm.SetState(PhysicalStateEnum.Ingravid, false);
			_playerForm.SetState(PhysicalStateEnum.Frictionless, false);
		}
	}
}
