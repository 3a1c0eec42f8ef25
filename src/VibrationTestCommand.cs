/// <summary>
/// Controls a motor intensity on the `VibrationTestMenu`, since these motor intensities need to be controlled individually.
/// </summary>
public class VibrationTestCommand : CycleCommand
{
    private VibrationTestMenu _menu;

    /// <summary>
    /// Motor slot in the menu's value array that this command writes to.
    /// </summary>
    private int _index;
    private string _message;
    private float _minValue;
    private float _maxValue;
    private float _step;

    /// <summary>
    /// Starts at 0 and is never read back from the menu, so the option first shows "0.00".
    /// </summary>
    private float _value;

    public VibrationTestCommand(VibrationTestMenu menu, string message, int index, float minValue, float maxValue, float step)
    {
        _menu = menu;
        _index = index;
        _message = message;
        _minValue = minValue;
        _maxValue = maxValue;
        _step = step;
    }

    protected override CommandResultEnum Cycle(int direction)
    {
        base.Cycle(direction);
        // Moves one step per cycle in the given direction and passes the result through
        // NumberExtensions.Loop with the min and max before the menu applies it to the controller.
        _value += direction * _step;
        _value = NumberExtensions.Loop(_value, _minValue, _maxValue);
        _menu.SetValue(_index, _value);

        return CommandResultEnum.None;
    }

    public override string GetName()
    {
        // The message is a format string: "Motor intensity {0}" with index 1 gives "Motor
        // intensity 1".
        return string.Format(_message, _index);
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        return CommandResultEnum.None;
    }

    public override string GetDescription(int playerSlot)
    {
        return string.Empty;
    }

    public override string GetSelectedOption()
    {
        return _value.ToString("F2");
    }
}
