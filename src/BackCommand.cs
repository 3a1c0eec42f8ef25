/*
 * Menu command that leaves its menu by handing activation to the menu's Exit and returning that
 * result; its labels are fixed menu strings.
 */
using UnityEngine;

public class BackCommand : BaseCommand
{
	private BaseMenu _menu;

	public BackCommand(BaseMenu menu, Sprite icon = null) : base(icon)
	{
		_menu = menu;
	}

	public override CommandResultEnum OnCommand(int playerSlot)
	{
		return _menu.Exit(playerSlot);
	}

	public override string GetName()
	{
		return MenuStrings.Back;
	}

	public override string GetDescription(int playerSlot)
	{
		return MenuStrings.BackDescription;
	}
}
