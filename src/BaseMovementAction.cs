/*
 * Moves an AI actor by locking its targeting onto the position from GetTargetPosition for the
 * length of the action. It cannot start while a position is already locked. Each physics step ends
 * it once the actor is grounded, stopped and has arrived, and OnEnded releases the lock.
 */
using UnityEngine;

public abstract class BaseMovementAction : BaseAction
{
	protected AITargeting _aiTargeting;
    protected AIMovement _aiMovement;

    protected override void Initialize()
    {
		base.Initialize();
        _aiTargeting = _form.GetComponent<AITargeting>();
        _aiMovement = _form.GetComponent<AIMovement>();
    }

	protected void FixedUpdate()
	{
		if (_isPerformingNow && HasStopped() && HasArrived())
		{
			OnEnded(false);
		}
	}

	public override bool ShouldPerform()
	{
		return base.ShouldPerform() && !_aiTargeting.IsTargetPositionLocked();
	}

	public override void Perform()
	{
		base.Perform();
		_aiTargeting.LockTargetPosition(true, GetTargetPosition());
	}

	protected override void OnEnded(bool cancelled)
	{
		base.OnEnded(cancelled);
		_aiTargeting.LockTargetPosition(false, default);
	}

	protected abstract Vector2 GetTargetPosition();

	protected abstract bool HasArrived();

	protected bool HasStopped()
	{
		return _form.IsGrounded() && _aiMovement.GetMovementState() == MovementStateEnum.Stopped;
	}
}
