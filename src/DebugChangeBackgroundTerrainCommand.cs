/// <summary>
/// Debug picker for the background terrain that starts from the debug state's value. Left/right
/// steps through every terrain value, and activating applies the choice through the debug manager
/// and returns Next.
/// </summary>
public class DebugChangeBackgroundTerrainCommand : CycleCommand
{
	private TerrainEnum _terrainType;

	public DebugChangeBackgroundTerrainCommand()
	{
		_terrainType = Managers.DebugState.backgroundTerrain;
	}

	protected override CommandResultEnum Cycle(int direction)
	{
		_terrainType = _terrainType.Skip(direction);
		return CommandResultEnum.Ok;
	}

	/// <summary>
	/// Replaces the base forward step, so activation applies the current value without cycling or
	/// redrawing.
	/// </summary>
	public override CommandResultEnum OnCommand(int playerSlot)
	{
		Managers.Debug.SetBackgroundTerrain(_terrainType);
		return CommandResultEnum.Next;
	}

	public override string GetName()
	{
		return "BG terrain:";
	}

	public override string GetDescription(int playerSlot)
	{
		return "Change the background to " + GetSelectedOption() + ".";
	}

	public override string GetSelectedOption()
	{
		return _terrainType.ToString();
	}
}
