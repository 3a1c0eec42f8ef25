/// <summary>
/// Slider for vibration strength, kept separately for each input method. It starts from that
/// method's stored value, and when a step changes the value it saves it and plays a sample
/// vibration on the same input method.
/// </summary>
public class VibrationCommand : SliderCommand
{
	private InputMethodEnum _inputMethod;

	public VibrationCommand(InputMethodEnum inputMethod) : base()
	{
		_inputMethod = inputMethod;
		SetMagnitude(Managers.Preferences.GetVibrationSliderValue(_inputMethod));
	}

	public override string GetName()
	{
		return MenuStrings.VibrationOption;
	}

	public override string GetDescription(int playerSlot)
	{
		return MenuStrings.VibrationDescription;
	}

	protected override CommandResultEnum Cycle(int direction)
	{
		var result = base.Cycle(direction);

		if (result != CommandResultEnum.Fail)
		{
			Managers.Preferences.SetVibrationSliderValue(_inputMethod, GetMagnitude());
			Managers.Haptics.DemoVibration(_inputMethod);
		}

		return result;
	}
}
