/// <summary>
/// Yes or No answer, chosen by the reset flag. Choosing it may reset tutorials, then hides the
/// parent menu, then runs the wrapped command and returns that command's result.
/// </summary>
public class NewPlayerConfirmCommand : BaseCommand
{
    private ICommand _baseCommand;
    private BaseMenu _parentMenu;
    private bool _resetTutorials;

    public NewPlayerConfirmCommand(ICommand baseCommand, BaseMenu parentMenu, bool resetTutorials)
    {
        _baseCommand = baseCommand;
        _parentMenu = parentMenu;
        _resetTutorials = resetTutorials;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        // Tutorials are reset before the wrapped command runs, so anything that command starts
        // already sees them reset.
        if (_resetTutorials == true)
        {
            Managers.Tutorial.ResetTutorials();
        }

        _parentMenu.SetGameObjectActive(false);

        return _baseCommand.OnCommand(playerSlot);
    }

    public override string GetName()
    {
        return _resetTutorials == true ? MenuStrings.NewPlayerConfirmation_Yes : MenuStrings.NewPlayerConfirmation_No;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.NewPlayerConfirmation_Description;
    }
}
