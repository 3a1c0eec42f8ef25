using UnityEngine;

/// <summary>
/// Displays world info for a shortcut planet
/// </summary>
public class ShortcutUnlockOption : CommandMenuOption
{
    #region Public fields
    /// <summary>
    /// The planet icon prefab
    /// </summary>
    public PlanetIcon planetIconPrefab;
    #endregion

    #region Private fields
    /// <summary>
    /// The planet icon instance
    /// </summary>
    private PlanetIcon _planetIcon;

    #endregion
    #region Initialize methods
    protected override void Initialize()
    {
        base.Initialize();
        // Popped after base initialisation, unlike PlanetSelectOption. Nothing before the command
        // overload needs the icon.
        _planetIcon = Managers.Pool.PopFromPool<PlanetIcon>(planetIconPrefab, transform);
    }

    /// <summary>
    /// Initializes the specified command.
    /// </summary>
    /// <param name="command">The command.</param>
    public override void Initialize(ICommand command)
    {
        base.Initialize(command);
        ShortcutUnlockCommand shortcutCommand = (ShortcutUnlockCommand)command;
        // Unseen worlds are drawn in the icon's unrevealed form.
        _planetIcon.Initialize(shortcutCommand.GetWorldType(), shortcutCommand.IsWorldSeen());
    }
    #endregion

    #region Animation methods


    /// <summary>
    /// Toggles the selected state of the entry.
    /// </summary>
    /// <param name="highlighted">Whether the option is currently selected</param>
    /// <param name="playerSlot">The player slot that's highlighting the option (if any)</param>
    public override void OnHighlighted(bool highlighted, int playerSlot)
    {
        base.OnHighlighted(highlighted, playerSlot);
        _planetIcon.SetSelected(highlighted);
    }
    #endregion
}
