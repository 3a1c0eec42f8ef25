/*
 * A command that quits the game once the player confirms, with No selected by default. When built
 * with warnLoss set, the confirmation text gets the lose-progress warning on a second line.
 */
using UnityEngine;

public class ExitGameCommand : BaseConfirmationNeededCommand
{
    private bool _warnLoss;

    public ExitGameCommand(BaseMenu parentMenu, bool warnLoss = false, Sprite icon = null) : base(parentMenu, icon)
    {
        _warnLoss = warnLoss;
    }

    public override CommandResultEnum OnConfirmation(int playerSlot)
    {
        Managers.GameFlow.Quit();
        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return MenuStrings.ExitGame;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.ExitGameDescription;
    }

    public override string GetConfirmationMessage(int playerSlot)
    {
        string message = MenuStrings.ExitGameConfirm;
        if (_warnLoss)
        {
            message += "\n" + MenuStrings.LoseProgressWarning;
        }
        return message;
    }

    public override bool SelectYesByDefault()
    {
        return false;
    }
}
