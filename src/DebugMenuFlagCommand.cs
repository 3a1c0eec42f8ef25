/*
 * Debug option that shows one debug flag as On or Off and flips it on any left/right input,
 * whatever the direction. Its label is the flag's enum name split into words.
 */
using System.Text.RegularExpressions;

public class DebugMenuFlagCommand : CycleCommand
{
	private DebugFlagEnum _flag;

	public DebugMenuFlagCommand(DebugFlagEnum flag)
	{
		_flag = flag;
	}

	protected override CommandResultEnum Cycle(int direction)
	{
		Managers.Debug.ToggleFlag(_flag);
		return CommandResultEnum.Ok;
	}

	public override string GetName()
	{
		return GetFlagName() + ":";
	}

	public override string GetDescription(int playerSlot)
	{
		return "Toggle debug flag '" + GetFlagName() + "'.";
	}

	public override string GetSelectedOption()
	{
		return Managers.Debug.GetFlag(_flag) ? "On" : "Off";
	}

	private string GetFlagName()
	{
		string result;
		if (_flag == DebugFlagEnum.HideUI) result = "Hide UI";
		else result = Regex.Replace(_flag.ToString(), "([A-Z])", " $1", RegexOptions.Compiled).Trim();
		return result;
	}
}
