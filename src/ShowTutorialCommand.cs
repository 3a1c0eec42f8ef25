/// <summary>
/// Menu entry that shows one tutorial again through the tutorial manager. It can be shown in demo
/// station mode, for tutorials that are always unlocked, when an override name is set, or when the
/// tutorial was displayed before. Otherwise it shows a placeholder name and a generic description
/// and fails when run. The displayed flag is only read again in GetName, so GetDescription and
/// OnCommand use the value from the last GetName call.
/// </summary>
public class ShowTutorialCommand : BaseCommand
{
    private TutorialManager _tutorialManager;
    private DebugManager _debugManager;
    private PlayerInputManager _inputManager;

    private string _overrideName;
    private string _overrideDescription;
    private TutorialType _tutorialType;
    private TutorialMode _tutorialMode;
    private bool _wasDisplayed;

    public ShowTutorialCommand(TutorialType tutorialType, TutorialMode mode, string overrideName = null, string overrideDescription = null)
    {
        _tutorialManager = Managers.Tutorial;
        _debugManager = Managers.Debug;
        _inputManager = Managers.Input;
        _tutorialType = tutorialType;
        // The debug flag forces popup mode whatever mode was requested.
        _tutorialMode = _debugManager.GetFlag(DebugFlagEnum.DisplayTutorialsAsPopups) ? TutorialMode.Popup : mode;
        _overrideName = overrideName;
        _overrideDescription = overrideDescription;
    }

	public override CommandResultEnum OnCommand(int playerSlot)
	{
		CommandResultEnum result;

		if (CanDisplay())
		{
			var content = new TutorialContent(_tutorialType, playerSlot);
			_tutorialManager.DisplayTutorial(content, _tutorialMode);
			result = CommandResultEnum.Ok;
		}
		else
		{
			result = CommandResultEnum.Fail;
		}

		return result;
	}

    /// <summary>
    /// Supplying an override name makes the entry available even for a tutorial never displayed.
    /// </summary>
    private bool CanDisplay()
    {
        return GameConstants.DemoStationMode
            || _tutorialType.IsTutorialAlwaysUnlocked()
            || _wasDisplayed
            || _overrideName != null;
    }

    public override string GetName()
    {
        RefreshDisplayed();

        string name;

        if (CanDisplay() == false)
        {
            name = "[disable]???[/disable]";
        }
        else if(_overrideName != null)
        {
            name = _overrideName;
        }
        else
        {
            name = GetTutorialName(_tutorialType);
        }

        return name;
    }

    public override string GetDescription(int playerSlot)
    {
        string description;

        if (CanDisplay() == false)
        {
            // Locked entries hide any override description as well.
            description = TutorialStrings.UnknownTutorialDescription;
        }
        else if(_overrideDescription != null)
        {
            description = _overrideDescription;
        }
        else
        {
            description = GetTutorialDescription(_tutorialType);
        }

        return description;
    }

    /// <summary>
    /// Changing the type does not refresh the displayed flag; the next GetName call does.
    /// </summary>
    public void SetTutorialType(TutorialType tutorialType)
    {
        _tutorialType = tutorialType;
    }

    private void RefreshDisplayed()
    {
        _wasDisplayed = _tutorialManager.WasTutorialDisplayed(_tutorialType);
    }

    private string GetTutorialName(TutorialType tutorialType)
    {
        string tutorial = TutorialStrings.TutorialNames[tutorialType];

        // Calsatia tutorials wrap their base name in a dedicated format, and their description
        // also picks a matching format.
        if (tutorialType.IsCalsatiaTutorial())
        {
            tutorial = string.Format(MenuStrings.DisplayCalsatiaTutorialName, tutorial);
        }

        return tutorial;
    }

    private string GetTutorialDescription(TutorialType tutorialType)
    {
        return string.Format(
            tutorialType.IsCalsatiaTutorial() ? MenuStrings.DisplayCalsatiaTutorialOption : MenuStrings.DisplayTutorialOption,
            TutorialStrings.TutorialNames[tutorialType]);
    }
}
