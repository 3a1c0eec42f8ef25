/*
 * Debug picker for the sky. The constructor gathers sky settings from each defined world type and
 * each hazard, dropping nulls and duplicates. Left/right moves an index through that list, and
 * activating applies the indexed sky and returns Next.
 */
using System.Collections.Generic;
using System.Linq;
using System;

public class DebugChangeSkyCommand : CycleCommand
{
	private int _index;
	private List<SkyInfo> _skyInfos = new List<SkyInfo>();

	public DebugChangeSkyCommand()
	{
		foreach (WorldType worldType in Enum.GetValues(typeof(WorldType))) if (worldType != WorldType.Undefined)
		{
			foreach (SkyInfo skyInfo in Managers.World.GetWorldInfo(worldType).skyInfos) AddSky(skyInfo);
		}
		foreach (BaseHazard hazard in Managers.Hazard.hazards)
		{
			AddSky(hazard.skyInfo);
		}
	}

	private void AddSky(SkyInfo sky)
	{
		if (sky != null && !_skyInfos.Contains(sky)) _skyInfos.Add(sky);
	}

	protected override CommandResultEnum Cycle(int direction)
	{
		_index += direction;
		// The stepped index is passed through Loop with the list count before it is used to index
		// the list.
		_index = _index.Loop(_skyInfos.Count);
		return CommandResultEnum.Ok;
	}

	public override CommandResultEnum OnCommand(int playerSlot)
	{
		Managers.Debug.SetSky(_skyInfos[_index]);
		return CommandResultEnum.Next;
	}

	public override string GetName()
	{
		return "Sky:";
	}

	public override string GetDescription(int playerSlot)
	{
		return "Set the sky to " + GetSelectedOption() + ".";
	}

	public override string GetSelectedOption()
	{
		// Shows the sky's name with its first ten characters removed and any trailing ')' trimmed;
		// a name shorter than ten characters throws.
		return _skyInfos[_index].name.Remove(0, 10).TrimEnd(new char[] { ')' });
	}
}
