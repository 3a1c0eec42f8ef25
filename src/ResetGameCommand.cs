using UnityEngine;

/// <summary>
/// Main-menu option with No preselected. Its confirmation warns that progress will be lost; once
/// confirmed, it resets the game through the game-flow manager and returns Next.
/// </summary>
public class ResetGameCommand : BaseConfirmationNeededCommand
{
    public ResetGameCommand(BaseMenu parentMenu, Sprite icon = null)
        : base(parentMenu, null)
    {
    }

    public override CommandResultEnum OnConfirmation(int playerSlot)
    {
        Managers.GameFlow.ResetGame(true);
        return CommandResultEnum.Next;
    }

    public override string GetName()
    {
        return MenuStrings.MainMenuOption;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.MainMenuDescription;
    }

    public override string GetConfirmationMessage(int playerSlot)
    {
        // The loss warning goes on its own line under the confirmation question.
        return MenuStrings.MainMenuConfirmation + "\n" + MenuStrings.LoseProgressWarning;
    }

    public override bool SelectYesByDefault()
    {
        return false;
    }
}
