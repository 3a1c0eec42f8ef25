using UnityEngine;

/// <summary>
/// Confirmation-guarded option, with No preselected, that restores default preferences and then
/// resets the game with false as its argument.
/// </summary>
public class ResetPreferencesCommand : BaseConfirmationNeededCommand
{
    private BaseMenu _rootMenu;

    public ResetPreferencesCommand(BaseMenu rootMenu, Sprite icon = null)
        : base(rootMenu, icon)
    {
        _rootMenu = rootMenu;
    }

    public override CommandResultEnum OnConfirmation(int playerSlot)
    {
        // Order matters here: preferences are reset first, then the strings are localized again.
        // Only then is the root menu refreshed and the game reset.
        Managers.Preferences.ResetPreferences();
        LocalizationUtils.Localize();
        _rootMenu.Refresh();
        Managers.GameFlow.ResetGame(false);
        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return MenuStrings.ResetPreferences;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.ResetPreferencesDescription;
    }

    public override string GetConfirmationMessage(int playerSlot)
    {
        return MenuStrings.ResetPreferencesConfirmation;
    }

    public override bool SelectYesByDefault()
    {
        return false;
    }
}
