/*
 * Yes/no submenu that wraps an IConfirmationNeededCommand. TransitionFrom stores the command and
 * copies its confirmation message onto both choices. The chosen YesNoCommand then calls back into
 * OnConfirmation, which closes this menu and runs the wrapped command only on yes.
 */
using UnityEngine;

public class ConfirmMenu : SubMenu
{
	public TextMenuOption textOptionPrefab;

	private YesNoCommand _acceptCommand;
	private YesNoCommand _cancelCommand;

    private IConfirmationNeededCommand _baseCommand;

    protected override void Initialize()
	{
		base.Initialize();

		_acceptCommand = new YesNoCommand(true, this);
		_cancelCommand = new YesNoCommand(false, this);

		// Yes is added first and No second, so the indices 0 and 1 used in ResetSelection map to
		// them in that order.
		AddOptionFromPrefab(textOptionPrefab, _acceptCommand);
		AddOptionFromPrefab(textOptionPrefab, _cancelCommand);
	}

	public void TransitionFrom(BaseMenu parentMenu, IConfirmationNeededCommand command, int playerSlot)
	{
		// This must run before the commands are touched, since they are created in Initialize.
		EnsureInitialized();

        _baseCommand = command;
        var message = command.GetConfirmationMessage(playerSlot);
        _acceptCommand.SetDescription(message);
        _cancelCommand.SetDescription(message);

        TransitionFrom(parentMenu);
	}

	protected override void ResetSelection()
	{
        SelectItem(_baseCommand.SelectYesByDefault() ? 0 : 1);
	}

	public override CommandResultEnum OnConfirmation(bool performCommand, int playerSlot)
	{
        // Control goes back to the parent menu before the wrapped command runs, for both yes and
        // no.
        SetGameObjectActive(false);
        _parentMenu.SetGameObjectActive(true);

		if(performCommand == false)
            return CommandResultEnum.Cancel;

        return _baseCommand.OnConfirmation(playerSlot);
	}

	public override MenuTypeEnum GetMenuType()
	{
		return MenuTypeEnum.Confirm;
	}
}
