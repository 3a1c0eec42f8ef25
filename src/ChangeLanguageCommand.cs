/// <summary>
/// Cycles the game language and then refreshes the root menu so every option redraws its text.
/// </summary>
public class ChangeLanguageCommand : CycleCommand
{
	private BaseMenu _rootMenu;

	public ChangeLanguageCommand(BaseMenu rootMenu)
	{
		_rootMenu = rootMenu;
	}

	protected override CommandResultEnum Cycle(int direction)
	{
		LocalizationUtils.CycleLanguage(direction);
		// The refresh starts from the root rather than this option because text in every menu
		// changes with the language.
		_rootMenu.Refresh();
		return CommandResultEnum.Ok;
	}

	public override string GetName()
	{
		return MenuStrings.LanguageOption;
	}

	public override string GetSelectedOption()
	{
		return MenuStrings.ThisLanguage;
	}

	public override string GetDescription(int playerSlot)
	{
		return MenuStrings.LanguageDescription;
	}
}
