/// <summary>
/// Fills the PC options sub-menu in Start with full screen, resolution, vsync, FPS cap, FPS display
/// and longest frame time options, then a back option, before the base Start runs. Resolution can
/// be changed only when the menu comes from the main menu; otherwise it is wrapped in a
/// DisabledCommand with a reason. One CapFPSCommand instance is shared by the vsync command and the
/// FPS cap option.
/// </summary>
public class PcOptionsMenu : SubMenu
{
    #region Public fields
    public BaseMenuOption optionPrefab;
    public BaseMenuOption doubleTextOptionPrefab;
    #endregion

    #region Constructor methods
    /// <summary>
    /// Sets this instance up
    /// </summary>
    protected override void Start()
    {
        AddOptionFromPrefab(doubleTextOptionPrefab, new ChangeFullScreenCommand());
        if (IsFromMainMenu()) AddOptionFromPrefab(doubleTextOptionPrefab, new ChangeResolutionCommand());
        else AddOptionFromPrefab(doubleTextOptionPrefab, new DisabledCommand(new ChangeResolutionCommand(), MenuStrings.CanOnlyChangeFromMainMenu, true));
        CapFPSCommand capFPSCommand = new CapFPSCommand();
        AddOptionFromPrefab(doubleTextOptionPrefab, new EnableVSyncCommand(capFPSCommand));
        AddOptionFromPrefab(doubleTextOptionPrefab, capFPSCommand);
        AddOptionFromPrefab(doubleTextOptionPrefab, new EnableFPSDisplayCommand());
        AddOptionFromPrefab(doubleTextOptionPrefab, new EnableLongestFrameTimeDisplayCommand());
        AddBackOption(optionPrefab, true);
        base.Start();
    }
    #endregion

    #region Getters
    /// <summary>
    /// Gets the type of the menu.
    /// </summary>
    /// <returns>The type</returns>
    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.PcOptions;
    }
    #endregion
}
