/// <summary>
/// A menu option with a slider below the option's text
/// </summary>
public class SliderMenuOption : TextMenuOption
{
    #region Public fields
    /// <summary>
    /// The bar used as a slider
    /// </summary>
    public Bar slider;
    #endregion

    #region Private fields
    /// <summary>
    /// The slider command
    /// </summary>
    private SliderCommand _sliderCommand;
    #endregion

    #region Initialize methods
    /// <summary>
    /// Initializes the option with the given command.
    /// </summary>
    /// <param name="command">The command.</param>
    public override void Initialize(ICommand command)
    {
        _sliderCommand = (SliderCommand)command;
        // Fixed scale of 10, so GetMagnitude is expected to fall between 0 and 10.
        slider.SetMaxValue(GameConstants.SliderMax);
        // Cast first because base initialisation refreshes and reads the command.
        base.Initialize(command);
    }
    #endregion

    #region UI methods
    /// <summary>
    /// Refreshes this object.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        slider.SetValue(_sliderCommand.GetMagnitude());
    }
    #endregion
}
