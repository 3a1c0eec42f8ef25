/// <summary>
/// Next-menu option whose OnCommand defers entirely to NextMenuCommand, so choosing it moves to the
/// given menu.
/// </summary>
public class ReassignControllersCommand : NextMenuCommand
{
    public ReassignControllersCommand(BaseMenu currentMenu, BaseMenu nextMenu)
        : base(currentMenu, nextMenu)
    {
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        return base.OnCommand(playerSlot);
    }
}
