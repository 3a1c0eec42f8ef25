using UnityEngine.UI;

/// <summary>
/// A menu option that displays a command on a text object
/// </summary>
public class TextMenuOption : CommandMenuOption
{
    #region Public fields
    /// <summary>
    /// The text
    /// </summary>
    public Text textContainer;
    #endregion

    #region UI methods
    /// <summary>
    /// Refreshes this object.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        textContainer.text = _command.GetName();
        // The object name mirrors the text, which keeps options distinguishable in the hierarchy.
        name = string.Format("Menu Option ({0})", textContainer.text);
    }
    #endregion
}
