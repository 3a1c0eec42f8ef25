/*
 * Selector that picks one of the configured actions whose ShouldPerform currently passes, at
 * random through RandomUtils.RandomElementNoRepeat under a tag built from the object's name.
 */
using System.Collections.Generic;

public class RandomActionSelector : BaseActionSelector
{
	public BaseAction[] actions;

	private List<BaseAction> _allActions = new List<BaseAction>();
	private List<BaseAction> _readyActions = new List<BaseAction>();
	private string _randomTag;

	protected override void Initialize()
	{
		base.Initialize();
		_allActions.AddRange(actions);
		_randomTag = name + " Tag";
	}

	public override List<BaseAction> GetActions()
	{
		return _allActions;
	}

	public override BaseAction SelectAction()
	{
		for (int i = 0; i < actions.Length; ++i)
		{
			if (actions[i].ShouldPerform())
			{
				_readyActions.Add(actions[i]);
			}
		}
		var retval = RandomUtils.RandomElementNoRepeat(_randomTag, 
									 			 	   _readyActions,
									 			 	   false);
		// The reused list is cleared after each pick so it holds only the current call's ready
		// actions.
		_readyActions.Clear();
		return retval;
	}

}
