/// <summary>
/// Menu option that cycles the CRT filter mode stored in preferences. It also listens for CRT-mode
/// preference changes and, while its option is active, redraws the option and plays the Ok menu
/// sound.
/// </summary>
public class CRTModeCommand : CycleCommand
{
	public CRTModeCommand() : base()
	{
		Managers.Event.onPreferenceChanged += OnPreferenceChanged;
	}

	protected override CommandResultEnum Cycle(int direction)
	{
		Managers.Preferences.SetCRTMode(Managers.Preferences.GetCRTMode().Skip(direction));
		return CommandResultEnum.Ok;
	}

	public override string GetName()
	{
		return MenuStrings.CRTFilterOption;
	}

	public override string GetSelectedOption()
	{
		return MenuStrings.CRTModeNames[Managers.Preferences.GetCRTMode()];
	}

	public override string GetDescription(int playerSlot)
	{
		return MenuStrings.CRTFilterDescription;
	}

	private void OnPreferenceChanged(PreferenceEnum preference)
	{
		// This dereferences _option, so SetOption must have run before any preference change
		// fires.
		if (preference == PreferenceEnum.CRTMode && _option.IsActive())
		{
			RefreshOption();
			Managers.Audio.PlayMenuSound(CommandResultEnum.Ok);
		}
	}
}
