/*
 * Runs a list of sub-actions one after another as a single action. Perform marks the entity with
 * the ActionChain state and starts the first sub-action. Each child reports back through
 * OnChildEnded, which starts the next one or ends the chain. A cancelled child cancels the whole
 * chain. Shots are forwarded to whichever sub-action is current.
 */
using UnityEngine;

public class ActionChain : BaseAction
{
	[Tooltip("Sub-actions to be played in sequence.")]
	public BaseAction[] subActions;

	int _currentActionIndex;

	protected override void Initialize()
	{
		base.Initialize();
		
		_entity = this.GetComponentInParent<ActorEntity>();
	}

	public override bool ShouldPerform()
	{
		// Only the first sub-action is checked; subActions must hold at least one entry, because
		// element 0 is indexed here and in Perform.
		return base.ShouldPerform() && subActions[0].ShouldPerform();
	}

	public override void Perform()
	{
		base.Perform();

		_entity.SetState(PhysicalStateEnum.ActionChain, true);

		_currentActionIndex = 0;
		PerformSubAction(subActions[0]);
	}

	public override void Shoot(int angle, bool freeShot = false)
	{
		subActions[_currentActionIndex].Shoot(angle, freeShot);
	}

	protected override void OnEnded(bool cancelled)
	{
		base.OnEnded(cancelled);

		_entity.SetState(PhysicalStateEnum.ActionChain, false);
	}

	public override void OnChildEnded(IAction child, bool cancelled)
	{
		if(cancelled)
		{
			// A cancelled child cancels the whole chain.
			OnEnded(true);
		}
		else if(!_isPerformingNow)
		{
			Log.Err("Unexpected action ended on inactive chain: " + child);
		}
		else if(subActions[_currentActionIndex] != child)
		{
			Log.Err("Unexpected action ended: expected " + subActions[_currentActionIndex] + "; ended " + child);
		}
		else
		{
			// Only the expected current child moves the chain forward; ends from other children
			// are logged and ignored.
			PerformNextSubAction();
		}
	}

	void PerformNextSubAction()
	{
		_currentActionIndex++;

		// The chain also ends normally, without running the remaining sub-actions, once the entity
		// has been destroyed.
		if(_currentActionIndex >= subActions.Length || _entity.IsDestroyed())
		{
			OnEnded(false);
		}
		else
		{
			PerformSubAction(subActions[_currentActionIndex]);
		}
	}
}
