using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A menu option with an icon below the option
/// </summary>
public class IconOption : CommandMenuOption
{
    #region Public fields
    /// <summary>
    /// The icon image
    /// </summary>
    public Image iconImage;
    #endregion

    #region UI methods
    /// <summary>
    /// Refreshes this object.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        // The icon sprite always follows the command. A null material from the command keeps the
        // current one, so material copies set by subclasses survive.
        iconImage.sprite = _command.GetIcon();
        Material material = _command.GetMaterial();
        if (material != null) iconImage.material = material;
    }
    #endregion
}
