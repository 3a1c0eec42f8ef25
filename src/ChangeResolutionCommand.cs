/// <summary>
/// Cycles the screen resolution and shows width, height and refresh rate from the screen manager;
/// OnFullScreenChanged lets outside code redraw the option.
/// </summary>
public class ChangeResolutionCommand : CycleCommand
{
	private ScreenManager _screenManager;

	public ChangeResolutionCommand() : base()
	{
		_screenManager = Managers.Screen;
	}

	protected override CommandResultEnum Cycle(int direction)
	{
		_screenManager.CycleResolution(direction);
		_option.Refresh();
		return CommandResultEnum.Ok;
	}

	public override string GetName()
	{
		return MenuStrings.ChangeResolutionOption;
	}

	public override string GetSelectedOption()
	{
		return GetResolutionAsText();
	}

	private string GetResolutionAsText()
	{
		Vector2i res = _screenManager.GetResolution();
		int refresh = _screenManager.GetRefreshRate();
		// For example, a 1920 by 1080 mode at 60 gives "1920 x 1080, 60Hz".
		return string.Format("{0} x {1}, {2}Hz", res.x, res.y, refresh);
	}

	public override string GetDescription(int playerSlot)
	{
		return MenuStrings.ChangeResolutionDescription;
	}

	public void OnFullScreenChanged()
	{
		_option.Refresh();
	}
}
