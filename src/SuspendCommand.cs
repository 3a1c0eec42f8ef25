/*
 * Entry that writes a suspend save, then resets the game with true and returns Ok; the save comes
 * before the reset so the current run is stored first.
 */
using UnityEngine;

public class SuspendCommand : BaseCommand
{
	public SuspendCommand(Sprite icon) : base(icon)
	{
	}

	public override CommandResultEnum OnCommand(int playerSlot)
	{
		Managers.Save.SuspendSave();
        Managers.GameFlow.ResetGame(true);
		return CommandResultEnum.Ok;
	}

	public override string GetName()
	{
		return MenuStrings.Suspend;
	}

	public override string GetDescription(int playerSlot)
	{
		return MenuStrings.SuspendDescription;
	}
}
