/*
 * Action that groups child actions. It may start when its own cooldown has passed and any child is
 * ready, then runs the child chosen by SelectAction as a sub-action. It ends when that child ends,
 * with the same cancelled flag.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseActionSelector : BaseAction
{
	private BaseAction _currentAction;

	public abstract List<BaseAction> GetActions();

	public abstract BaseAction SelectAction();

	protected override void Initialize()
	{
		base.Initialize();
		var actions = GetActions();
		for (int i = 0; i < actions.Count; ++i)
		{
			actions[i].SetParentAction(this);
		}
	}
	
    public override bool ShouldPerform()
    {
		var should = base.ShouldPerform();
		if (should)
		{
			should = false;
			var actions = GetActions();
			// The loop stops at the first ready child.
			for (int i = 0; i < actions.Count && !should; ++i)
			{
				should = actions[i].ShouldPerform();
			}
		}
		return should;
	}

	public override void Perform()
	{
		base.Perform();
		_currentAction = SelectAction();
		PerformSubAction(_currentAction);
	}

	public override void Shoot(int angle, bool freeShot = false)
	{
		_currentAction.Shoot(angle, freeShot);
	}

	public override void OnChildEnded(IAction child, bool cancelled)
	{
		OnEnded(cancelled);
	}

}
