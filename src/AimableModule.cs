/*
 * On each activation, picks an aim entry from the current stick direction relative to facing,
 * before the base activation starts the animation. The chosen entry supplies both the animation
 * direction and the angle that subclasses use for their shots.
 */
using System;
using UnityEngine;

public abstract class AimableModule : AnimatedActiveModule
{
	[ArrayElementTitle("direction", "angle")]
	public ModuleAimDirection[] directions;

	private ModuleAimDirection _currentDirection;

	protected override void Activate()
	{
		// Selection must come first, because base.Activate reads GetAnimationDirection.
		SelectAimDirection();
		base.Activate();
	}

	private void SelectAimDirection()
	{
		Direction direction = DirectionUtils.VectorToEnum(_playerForm.GetPlayerEntity().GetInput().GetAxes(), _playerForm.IsFacingRight());
		_currentDirection = GetAimDirection(direction);
		if (_currentDirection == null)
		{
			// Falls back to the Neutral entry when no entry matches the input. If Neutral is also
			// missing, _currentDirection stays null and only an error is logged.
			_currentDirection = GetAimDirection(Direction.Neutral);
		}
		if (_currentDirection == null)
		{
			Log.Err("No default (neutral) direction specified for module " + name);
		}
	}

	private ModuleAimDirection GetAimDirection(Direction direction)
	{
		ModuleAimDirection found = null;
		// The loop stops at the first match, so duplicate directions after it are ignored.
		for (int i = 0; i < directions.Length && found == null; ++i)
		{
			if (directions[i].direction == direction)
			{
				found = directions[i];
			}
		}
		return found;
	}

	public override Direction GetAnimationDirection()
	{
		return _currentDirection.direction;
	}

	protected int GetCurrentAngle()
	{
		return _currentDirection.angle;
	}

	[Serializable]
	public class ModuleAimDirection
	{
		public Direction direction;
		public int angle = 90;
	}
}
