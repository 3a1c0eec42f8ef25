/// <summary>
/// Cycles the screen manager's full-screen mode and shows the mode name the manager reports.
/// </summary>
public class ChangeFullScreenCommand : CycleCommand
{
	private ScreenManager _screenManager;

	public ChangeFullScreenCommand() : base()
	{
		_screenManager = Managers.Screen;
	}

	/// <summary>
	/// The direction is the horizontal input value, or 1 when the option is activated through
	/// CycleCommand.
	/// </summary>
	protected override CommandResultEnum Cycle(int direction)
	{
		_screenManager.CycleFullScreenMode(direction);
		return CommandResultEnum.Ok;
	}

	public override string GetName()
	{
		return MenuStrings.FullScreenOption;
	}

	public override string GetSelectedOption()
	{
		return _screenManager.GetFullScreenModeName();
	}

	public override string GetDescription(int playerSlot)
	{
		return MenuStrings.FullScreenDescription;
	}
}
