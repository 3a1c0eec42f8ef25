using System;

/// <summary>
/// Menu option that shows a pooled module icon. It only accepts module commands.
/// </summary>
public class ModuleOption : CommandMenuOption
{
    #region Private fields
    /// <summary>
    /// The module icon
    /// </summary>
    private ModuleIcon _moduleIcon;

    /// <summary>
    /// The module command
    /// </summary>
    private IModuleCommand _moduleCommand;
    #endregion

    #region Initialize methods
    /// <summary>
    /// Initializes this option with the parent command don't use, shouldn't be used
    /// </summary>
    /// <param name="command">The command.</param>
    /// <exception cref="System.NotImplementedException"></exception>
    public override void Initialize(ICommand command)
    {
        // Plain commands are rejected outright. Callers must use the IModuleCommand overload so
        // that an icon always exists for Refresh.
        throw new NotImplementedException("Can't assign non-module command to module option.");
    }

    /// <summary>
    /// Called when item is removed from the pool.
    /// </summary>
    /// <param name="isNew">Whether the object was being initialized or not</param>
    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);
        // On reuse from the pool, the icon from the previous use is released. This stops icons
        // from piling up under the same option.
        if (!isNew && _moduleIcon != null)
        {
			_moduleIcon.Remove(RemoveReasonEnum.Reinitialization);
            _moduleIcon = null;
        }
    }

    /// <summary>
    /// Initializes this option with a module command
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="scale">Size of the module icon</param>
    public void Initialize(IModuleCommand command, float scale = 1f)
    {
        _moduleCommand = command;
        // The icon is created before base initialisation because Refresh dereferences it without a
        // null check.
        _moduleIcon = Managers.Module.PopModuleIconFromPool(transform);
        _moduleIcon.SetModuleSlot(command.GetModuleSlot());
		_moduleIcon.SetScale(scale);
        base.Initialize(command);
    }

    /// <summary>
    /// Gets the module command.
    /// </summary>
    /// <returns>The module command</returns>
    public IModuleCommand GetModuleCommand()
    {
        return _moduleCommand;
    }
    #endregion

    #region UI methods

    /// <summary>
    /// Refreshes this object.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        _moduleIcon.Refresh();
        _moduleIcon.RefreshBorder();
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
        if (_moduleIcon != null) _moduleIcon.SetSelected(highlighted);
    }
    #endregion
}
