/*
 * Debug picker for the planetary hazard that starts at the first hazard in the debug state's list.
 * Left/right steps through hazard values, and activating applies the choice through the debug
 * manager and returns Next.
 */
using System.Linq;

public class DebugChangeHazardCommand : CycleCommand
{
	private HazardEnum _hazard;

	public DebugChangeHazardCommand()
	{
		// With a null or empty hazard list, the field keeps the enum's default value.
		if (Managers.DebugState.hazards != null && Managers.DebugState.hazards.Count > 0)
		{
			_hazard = Managers.DebugState.hazards[0];
		}
	}

	protected override CommandResultEnum Cycle(int direction)
	{
		_hazard = _hazard.Skip(direction);
		return CommandResultEnum.Ok;
	}

	public override CommandResultEnum OnCommand(int playerSlot)
	{
		Managers.Debug.SetHazard(_hazard);
		return CommandResultEnum.Next;
	}

	public override string GetName()
	{
		return "Hazard:";
	}

	public override string GetDescription(int playerSlot)
	{
		return "Set the planetary hazard to " + GetSelectedOption() + ".";
	}

	public override string GetSelectedOption()
	{
		return _hazard.ToString();
	}
}
