/// <summary>
/// Debug picker for the foreground terrain that starts from the debug state's value. Left/right
/// steps through all terrain values, and activating applies the choice through the debug manager
/// and returns Next.
/// </summary>
public class DebugChangeForegroundTerrainCommand : CycleCommand
{
	private TerrainEnum _terrainType;

	public DebugChangeForegroundTerrainCommand()
	{
		_terrainType = Managers.DebugState.foregroundTerrain;
	}

	protected override CommandResultEnum Cycle(int direction)
	{
		_terrainType = _terrainType.Skip(direction);
		return CommandResultEnum.Ok;
	}

	/// <summary>
	/// Replaces the base forward step, so the selection changes only through horizontal input.
	/// </summary>
	public override CommandResultEnum OnCommand(int playerSlot)
	{
		Managers.Debug.SetForegroundTerrain(_terrainType);
		return CommandResultEnum.Next;
	}

	public override string GetName()
	{
		return "FG terrain:";
	}

	public override string GetDescription(int playerSlot)
	{
		return "Change the foreground to " + GetSelectedOption() + ".";
	}

	public override string GetSelectedOption()
	{
		return _terrainType.ToString();
	}
}
