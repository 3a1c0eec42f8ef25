/*
 * Opens another menu from the current one. The next menu's type is captured at construction and
 * used as the key for the option's localized name and description.
 */
using UnityEngine;

public class NextMenuCommand : BaseCommand
{
    private BaseMenu _currentMenu;
    private BaseMenu _nextMenu;

    protected MenuTypeEnum _menuType;

    public NextMenuCommand(BaseMenu currentMenu, BaseMenu nextMenu, Sprite icon = null)
        : base(icon)
    {
        _menuType = nextMenu.GetMenuType();
        _currentMenu = currentMenu;
        _nextMenu = nextMenu;
    }


    public override CommandResultEnum OnCommand(int playerSlot)
    {
        // A single-player menu is told which player opened it before the transition, so it acts
        // for that player.
        SinglePlayerMenu singlePlayerMenu = _nextMenu as SinglePlayerMenu;
        if (singlePlayerMenu != null)
        {
            singlePlayerMenu.SetPlayerSlot(playerSlot);
        }

        _nextMenu.TransitionFrom(_currentMenu);

        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return MenuStrings.MenuNames[_menuType];
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.MenuDescriptions[_menuType];
    }

    public override void Refresh()
    {
        // Refreshing this option also refreshes the target menu.
        base.Refresh();
        _nextMenu.Refresh();
    }
}
