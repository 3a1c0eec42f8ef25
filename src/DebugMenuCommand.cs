/// <summary>
/// Debug menu action placed behind a confirmation. The name and description come from switches on
/// the stored debug command, and the confirmation question is built from the name. Once confirmed,
/// the debug menu's Exit is called and the menu is then asked to run the command.
/// </summary>
public class DebugMenuCommand : BaseConfirmationNeededCommand
{
	private DebugCommandEnum _command;
	private DebugMenu _debugMenu;

	public DebugMenuCommand(BaseMenu parentMenu, DebugCommandEnum command) : base(parentMenu)
	{
		_command = command;
		// The parent must be a DebugMenu, or this cast throws when the command is constructed.
		_debugMenu = (DebugMenu)parentMenu;
	}

	public override CommandResultEnum OnConfirmation(int playerSlot)
	{
		// Exit is called first, and then the command is dispatched for the same player slot.
		_debugMenu.Exit(playerSlot);
		_debugMenu.OnDebugCommand(_command, playerSlot);
		return CommandResultEnum.Ok;
	}

	public override string GetName()
	{
		// A command missing from this switch gets an empty name, leaving its option blank and its
		// confirmation as "Are you sure you want to ?". Keep this switch and the description
		// switch in step when adding commands.
		string result = string.Empty;
		switch (_command)
		{
			case DebugCommandEnum.EndStage:
				result = "End Stage";
				break;
			case DebugCommandEnum.ResetDebugState:
				result = "Reset Debug State";
				break;
			case DebugCommandEnum.UnlockAllShortcuts:
				result = "Unlock All Shortcuts";
				break;
			case DebugCommandEnum.UnlockAllAchievements:
				result = "Unlock All Achievements";
				break;
			case DebugCommandEnum.ClearAllAchievements:
				result = "Clear All Achievements";
				break;
			case DebugCommandEnum.ResetModuleCooldowns:
				result = "Reset Module Cooldowns";
				break;
			case DebugCommandEnum.ConquerWorld:
				result = "Collapse Planetary Shield, Destroying all Enemies";
				break;
			case DebugCommandEnum.SpawnSpaceship:
				result = "Spawn Spaceship";
				break;
			case DebugCommandEnum.Toggle3DCamera:
				result = "Toggle 3D Camera";
				break;
			case DebugCommandEnum.VibrationTest:
				result = "Vibration Test";
				break;
		}
		return result;
	}

	public override string GetDescription(int playerSlot)
	{
		// Commands not listed here likewise get an empty description.
		string result = string.Empty;
		switch (_command)
		{
			case DebugCommandEnum.EndStage:
				result = "End current stage and move on.";
				break;
			case DebugCommandEnum.ResetDebugState:
				result = "Reload debug flags and other values from the current stage.";
				break;
			case DebugCommandEnum.UnlockAllShortcuts:
				result = "Set every shortcut as unlocked.";
				break;
			case DebugCommandEnum.UnlockAllAchievements:
				result = "Set every achievements as obtained.";
				break;
			case DebugCommandEnum.ClearAllAchievements:
				result = "Set every achievement as not obtained.";
				break;
			case DebugCommandEnum.ResetModuleCooldowns:
				result = "Make every module available for immediate use again.";
				break;
			case DebugCommandEnum.ConquerWorld:
				result = "Collapse the map's planetary shield.";
				break;
			case DebugCommandEnum.SpawnSpaceship:
				result = "Spawn a spaceship on the map.";
				break;
			case DebugCommandEnum.Toggle3DCamera:
				result = "Enable or disable a 3D debug camera.";
				break;
			case DebugCommandEnum.VibrationTest:
				result = "Test each controller motor.";
				break;
		}
		return result;
	}

	public override string GetConfirmationMessage(int playerSlot)
	{
		// For EndStage this reads "Are you sure you want to End Stage?".
		return "Are you sure you want to " + GetName() + "?";
	}

	public override bool SelectYesByDefault()
	{
		return true;
	}
}
