/*
 * Debug picker for the background feature. Left/right stepping lands only on the listed values,
 * and activating passes the choice to the debug manager and returns Next instead of cycling.
 */
using System.Linq;

public class DebugChangeBackgroundFeatureCommand : CycleCommand
{
	private FeatureEnum _featureType;
	private FeatureEnum[] ValidFeatures = new FeatureEnum[]
	{
		FeatureEnum.Undefined,
		FeatureEnum.None,
		FeatureEnum.City
	};

	public DebugChangeBackgroundFeatureCommand()
	{
		_featureType = Managers.DebugState.backgroundFeature;
	}

	protected override CommandResultEnum Cycle(int direction)
	{
		// The do-while always takes at least one step, so cycling from an allowed value moves on
		// to the next allowed one.
		do
		{
			_featureType = _featureType.Skip(direction);
		}
		while (!ValidFeatures.Contains(_featureType));
		return CommandResultEnum.Ok;
	}

	public override CommandResultEnum OnCommand(int playerSlot)
	{
		Managers.Debug.SetBackgroundFeature(_featureType);
		return CommandResultEnum.Next;
	}

	public override string GetName()
	{
		return "BG feature:";
	}

	public override string GetDescription(int playerSlot)
	{
		return "Set the background feature to " + GetSelectedOption() + ".";
	}

	public override string GetSelectedOption()
	{
		return _featureType.ToString();
	}
}
