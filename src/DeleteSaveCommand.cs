/*
 * A command that deletes the save game after the player confirms, then resets the game flow with
 * false. Deletion always happens before the reset. The confirmation prompt starts on No because
 * SelectYesByDefault returns false.
 */
using UnityEngine;

public class DeleteSaveCommand : BaseConfirmationNeededCommand
{
    public DeleteSaveCommand(BaseMenu parentMenu, Sprite icon = null) : base(parentMenu, icon)
    {
    }

    public override CommandResultEnum OnConfirmation(int playerSlot)
    {
        Managers.Save.DeleteSaveGame();
        Managers.GameFlow.ResetGame(false);
        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return MenuStrings.DeleteSave;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.DeleteSaveDescription;
    }

    public override string GetConfirmationMessage(int playerSlot)
    {
        return MenuStrings.DeleteSaveConfirmation;
    }

    public override bool SelectYesByDefault()
    {
        return false;
    }
}
