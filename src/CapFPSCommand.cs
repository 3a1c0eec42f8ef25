/// <summary>
/// Cycles the frame-rate cap held by the screen manager and shows it as text; OnVSyncChanged lets
/// outside code redraw the option.
/// </summary>
public class CapFPSCommand : CycleCommand
{
	private ScreenManager _screenManager;

	private bool _vSync;

	public CapFPSCommand() : base()
	{
		_screenManager = Managers.Screen;
	}

	protected override CommandResultEnum Cycle(int direction)
	{
		_screenManager.CycleFPS(direction);
		return CommandResultEnum.Ok;
	}

	public override string GetName()
	{
		return MenuStrings.FPSCapOption;
	}

	public override string GetSelectedOption()
	{
		return GetFPSCapAsText();
	}

	private string GetFPSCapAsText()
	{
		int fpsCap = _screenManager.GetFPSCap();
		// A cap of zero or below shows as uncapped, while a cap of 60 shows as "60".
		return fpsCap <= 0 ? MenuStrings.Uncapped : fpsCap.ToString();
	}

	public override string GetDescription(int playerSlot)
	{
		return MenuStrings.FPSCapDescription;
	}

	public void OnVSyncChanged()
	{
		_option.Refresh();
	}
}
