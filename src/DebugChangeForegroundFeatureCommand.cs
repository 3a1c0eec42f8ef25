/*
 * Debug picker for the foreground feature that starts from the debug state's value. Left/right
 * stepping skips any feature not in the allowed list, and activating applies the choice through
 * the debug manager and returns Next.
 */
using System.Linq;

public class DebugChangeForegroundFeatureCommand : CycleCommand
{
	private FeatureEnum _featureType;
	/// <summary>
	/// Only these values can be selected. The loop in Cycle keeps stepping until it reaches one of
	/// them, so the list must contain a value that Skip can reach.
	/// </summary>
	private FeatureEnum[] ValidFeatures = new FeatureEnum[]
	{
		FeatureEnum.Undefined,
		FeatureEnum.None,
		FeatureEnum.Road,
		FeatureEnum.City,
		FeatureEnum.Bridge,
		FeatureEnum.LavaBridge
	};

	public DebugChangeForegroundFeatureCommand()
	{
		_featureType = Managers.DebugState.foregroundFeature;
	}

	protected override CommandResultEnum Cycle(int direction)
	{
		do
		{
			_featureType = _featureType.Skip(direction);
		}
		while (!ValidFeatures.Contains(_featureType));
		return CommandResultEnum.Ok;
	}

	public override CommandResultEnum OnCommand(int playerSlot)
	{
		Managers.Debug.SetForegroundFeature(_featureType);
		return CommandResultEnum.Next;
	}

	public override string GetName()
	{
		return "FG feature:";
	}

	public override string GetDescription(int playerSlot)
	{
		return "Set the foreground feature to " + GetSelectedOption() + ".";
	}

	public override string GetSelectedOption()
	{
		return _featureType.ToString();
	}
}
