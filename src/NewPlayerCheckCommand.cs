/// <summary>
/// Menu entry that borrows the name and description of a wrapped command. Choosing it does not run
/// that command; it moves from the current menu to the given submenu instead.
/// </summary>
public class NewPlayerCheckCommand : BaseCommand
{
    private BaseMenu _currentMenu;
    private SubMenu _nextMenu;

    private ICommand _underlyingCommand;

    public NewPlayerCheckCommand(ICommand underlyingCommand, BaseMenu currentMenu, SubMenu nextMenu)
    {
        _underlyingCommand = underlyingCommand;
        _currentMenu = currentMenu;
        _nextMenu = nextMenu;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        _nextMenu.TransitionFrom(_currentMenu);

        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return _underlyingCommand.GetName();
    }

    public override string GetDescription(int playerSlot)
    {
        return _underlyingCommand.GetDescription(playerSlot);
    }
}
