using UnityEngine.UI;

public class MultiTextMenuOption : CommandMenuOption
{
    #region Public fields
    /// <summary>
    /// The texts.
    /// </summary>
    public Text[] texts;
    #endregion

    #region Private fields
    /// <summary>
    /// The multi text command
    /// </summary>
    private BaseMultiTextCommand _multiTextCommand;
    #endregion

    #region Initialize methods
    /// <summary>
    /// Initializes this option with the specified command
    /// </summary>
    /// <param name="command">The command.</param>
    public override void Initialize(ICommand command)
    {
        // Cast before base initialisation so the command is ready when Refresh reads it. A command
        // of any other type throws here.
        _multiTextCommand = (BaseMultiTextCommand)command;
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
        for (int i = 0; i < texts.Length; i++) texts[i].text = _multiTextCommand.GetText(i);
        // Requires at least one text, since the object name uses the first one.
        name = string.Format("TextOption ({0})", texts[0].text);
    }
    #endregion
}
