using UnityEngine;

/// <summary>
/// Confirmation-guarded option, with No preselected, that clears tutorial progress and then resets
/// the game with false as its argument.
/// </summary>
public class ResetTutorialsCommand : BaseConfirmationNeededCommand
{
    public ResetTutorialsCommand(BaseMenu parentMenu, Sprite icon = null)
        : base(parentMenu, null)
    {
    }

    public override CommandResultEnum OnConfirmation(int playerSlot)
    {
        // Tutorials are reset before the game reset, so the reset game starts with them already
        // cleared.
        Managers.Tutorial.ResetTutorials();
        Managers.GameFlow.ResetGame(false);
        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return MenuStrings.ResetTutorials;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.ResetTutorialsDescription;
    }

    public override string GetConfirmationMessage(int playerSlot)
    {
        return MenuStrings.ResetTutorialsConfirmation;
    }

    public override bool SelectYesByDefault()
    {
        return false;
    }
}
