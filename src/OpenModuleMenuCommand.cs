/// <summary>
/// Menu option that asks the module menu manager to open the module menu from the current menu. It
/// shows the module menu's shared localized name and description.
/// </summary>
public class OpenModuleMenuCommand : BaseCommand
{
    private BaseMenu _currentMenu;

    public OpenModuleMenuCommand(BaseMenu currentMenu)
    {
        _currentMenu = currentMenu;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        Managers.ModuleMenu.OpenModuleMenu(_currentMenu);

        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return MenuStrings.MenuNames[MenuTypeEnum.Module];
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.MenuDescriptions[MenuTypeEnum.Module];
    }
}
