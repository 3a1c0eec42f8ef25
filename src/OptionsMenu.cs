using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Settings hub. Each sub-menu is created hidden and opened through its own option.
/// </summary>
public class OptionsMenu : SubMenu
{
    #region Public fields
    public BaseMenuOption optionPrefab;
    public InputMappingMenu inputMappingMenuPrefab;
    public VisualOptionsMenu visualOptionsMenuPrefab;
    public PcOptionsMenu pcOptionsMenuPrefab;
    public AudioOptionsMenu audioOptionsMenuPrefab;
    public DataManagementMenu dataManagementMenuPrefab;
    #endregion

    #region Private fields
    /// <summary>
    /// The input mapping menu
    /// </summary>
    private InputMappingMenu _inputMappingMenu;

    /// <summary>
    /// The visual options menu
    /// </summary>
    private VisualOptionsMenu _visualOptionsMenu;

    /// <summary>
    /// The audio options menu
    /// </summary>
    private AudioOptionsMenu _audioOptionsMenu;

    /// <summary>
    /// The data management menu
    /// </summary>
    private DataManagementMenu _dataManagementMenu;

    /// <summary>
    /// The PC options menu
    /// </summary>
    private PcOptionsMenu _pcOptionsMenu;
    #endregion

    #region Constructor methods
    /// <summary>
    /// Sets this instance up
    /// </summary>
    protected override void Start()
    {
        _inputMappingMenu = CreateSubMenuOption(inputMappingMenuPrefab);
        _visualOptionsMenu = CreateSubMenuOption(visualOptionsMenuPrefab);
        _audioOptionsMenu = CreateSubMenuOption(audioOptionsMenuPrefab);
        _pcOptionsMenu = CreateSubMenuOption(pcOptionsMenuPrefab);
        // Data management can only be opened from the main menu. Elsewhere it is shown as disabled
        // with a reason.
        _dataManagementMenu = CreateSubMenuOption(dataManagementMenuPrefab, IsFromMainMenu() ? null : MenuStrings.DataManagementDescription_Disabled);
        AddBackOption(optionPrefab, true);
        // The options must be added before base start builds the menu from them.
        base.Start();
    }

    /// <summary>
    /// Creates a sub-menu option.
    /// </summary>
    /// <typeparam name="T">The type of the sub-menu</typeparam>
    /// <param name="menuPrefab">The prefab of the sub-menu</param>
    /// <param name="disableString">The reason why the sub menu should be disabled</param>
    /// <returns>The sub menu instance</returns>
    private T CreateSubMenuOption<T>(T menuPrefab, string disableString = null) where T : BaseMenu
    {
        T menu = _canvasManager.CreateUI<T>(UILayerEnum.Menu, menuPrefab, false);
        ICommand command = new NextMenuCommand(this, menu);
        if (disableString != null) command = new DisabledCommand(command, disableString, false);
        AddOptionFromPrefab(optionPrefab, command, false);
        return menu;
    }
    #endregion

    #region UI methods
    /// <summary>
    /// Refreshes this object.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        // Each sub-menu refresh is null-guarded because refresh can run before Start creates them.
        if (_inputMappingMenu != null) _inputMappingMenu.Refresh();
        if (_visualOptionsMenu != null) _visualOptionsMenu.Refresh();
        if (_audioOptionsMenu != null) _audioOptionsMenu.Refresh();
        if (_dataManagementMenu != null) _dataManagementMenu.Refresh();
        if (_pcOptionsMenu != null) _pcOptionsMenu.Refresh();
    }
    #endregion

    #region Enabled methods
    /// <summary>
    /// Called when this is re-enabled.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        // Preferences changed in sub-menus are saved each time control returns here.
        Managers.Save.SavePreferences();
    }
    #endregion

    #region Getters
    /// <summary>
    /// Gets the type of the menu.
    /// </summary>
    /// <returns>The type</returns>
    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.Options;
    }
    #endregion
}
