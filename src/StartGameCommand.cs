/// <summary>
/// Main menu entry that asks the main menu to start Conquest mode and always returns Ok; the
/// triggering player slot is not used.
/// </summary>
class StartGameCommand : BaseCommand
{
	private MainMenu _mainMenu;

	public StartGameCommand(MainMenu mainMenu)
	{
		_mainMenu = mainMenu;
	}

	public override CommandResultEnum OnCommand(int playerSlot)
	{
		_mainMenu.StartMode(GameModeEnum.Conquest);

		return CommandResultEnum.Ok;
	}

	public override string GetName()
	{
		return MenuStrings.StartGame;
	}

	public override string GetDescription(int playerSlot)
	{
		return MenuStrings.StartGameDescription;
	}
}
