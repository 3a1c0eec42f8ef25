/*
 * Selector that runs aboveAction when the vertical distance to the target exceeds yOffsetCutoff,
 * and belowAction otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetHeightActionSelector : BaseActionSelector
{
	public float yOffsetCutoff;
	public BaseAction aboveAction;
    public BaseAction belowAction;

	private AITargeting _aiTargeting;
	private List<BaseAction> _actions = new List<BaseAction>(); 

    protected override void Initialize()
    {
		// The list is filled before base.Initialize, which makes this selector the parent of each
		// listed action.
		_actions.Add(aboveAction);
		_actions.Add(belowAction);
		base.Initialize();
		_aiTargeting = GetComponentInParent<AITargeting>();
    }

	public override List<BaseAction> GetActions()
	{
		return _actions;
	}

    public override BaseAction SelectAction()
    {
		// For example, a cutoff of 1 with a y distance of exactly 1 picks belowAction.
		return _aiTargeting.GetDistanceToTarget().y > yOffsetCutoff ? aboveAction : belowAction;
	}

}
