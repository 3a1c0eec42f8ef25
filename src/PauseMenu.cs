/*
 * Builds the pause menu for one player. Initialize creates the controls tutorial command and
 * preloads the option prefab. Start then creates the codex, options and input-reassignment
 * sub-menus and adds one option per command before the base Start runs. The module menu option is
 * added only on map stages, and the exit option is left out in demo station mode. Exiting hands
 * closing to the pause manager, and SetPlayer ties the menu to that player's slot.
 */
using UnityEngine;

public class PauseMenu : SinglePlayerMenu
{
    #region Public fields
    public BaseMenuOption optionPrefab;
    public OptionsMenu optionsMenuPrefab;
    public CodexMenu codexMenuPrefab;
    public MultiplayerMenuCursors moduleMenuCursorsPrefab;
    public InputMethodReassignMenu inputReassignMenuPrefab;
    #endregion

    #region Private fields
    /// <summary>
    /// The options menu
    /// </summary>
    private OptionsMenu _optionsMenu;

    /// <summary>
    /// The codex menu
    /// </summary>
    private CodexMenu _codexMenu;
    
    /// <summary>
    /// The input reassignment menu
    /// </summary>
    private InputMethodReassignMenu _inputReassignMenu;
    
    /// <summary>
    /// The controls command
    /// </summary>
    private ShowTutorialCommand _controlsCommand;
    #endregion

    #region HUD methods
    /// <summary>
    /// Initializes this instance.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        _controlsCommand = new ShowTutorialCommand(TutorialType.ControlsFromPause, TutorialMode.PauseMenu, MenuStrings.Controls, MenuStrings.ControlsDescription);
        // Prepares the option prefab in the pool before Start adds options from it.
        _pool.EnsurePreloaded(optionPrefab);
    }

    /// <summary>
    /// Sets the options up.
    /// </summary>
    protected override void Start()
    {
        _codexMenu = Managers.Canvas.CreateUI<CodexMenu>(UILayerEnum.Menu, codexMenuPrefab, false);
        _optionsMenu = Managers.Canvas.CreateUI<OptionsMenu>(UILayerEnum.Menu, optionsMenuPrefab, false);
        _inputReassignMenu = Managers.Canvas.CreateUI<InputMethodReassignMenu>(UILayerEnum.SystemUI, inputReassignMenuPrefab, false);
        // Options are added in this sequence, so reordering these calls reorders the options.
        AddOptionFromPrefab(optionPrefab, new ResumeCommand(this));
        if (Managers.Scene.GetStageCategory() == StageCategoryEnum.Map)
        {
            // Module menus are created only on map stages, just before the option that opens them
            // is added.
            Managers.ModuleMenu.CreateMenus();
            AddOptionFromPrefab(optionPrefab, new OpenModuleMenuCommand(this));
        }
        AddOptionFromPrefab(optionPrefab, _controlsCommand);
        AddOptionFromPrefab(optionPrefab, new ReassignControllersCommand(this, _inputReassignMenu));
        AddOptionFromPrefab(optionPrefab, new NextMenuCommand(this, _optionsMenu));
        AddOptionFromPrefab(optionPrefab, new NextMenuCommand(this, _codexMenu));
        AddOptionFromPrefab(optionPrefab, new ResetGameCommand(this));
        if (!GameConstants.DemoStationMode) AddOptionFromPrefab(optionPrefab, new ExitGameCommand(this, true));
        // The base Start runs only after every option has been added.
        base.Start();
    }
    #endregion

    #region Exit methods
    /// <summary>
    /// Closes the menu automatically
    /// </summary>
    /// <returns>the result</returns>
    public override CommandResultEnum Exit(int playerSlot)
    {
        // Exiting closes the pause menu through the pause manager and reports Cancel.
        Managers.Pause.ClosePauseMenu();
        return CommandResultEnum.Cancel;
    }
    #endregion

    #region Setters
    /// <summary>
    /// Sets the player.
    /// </summary>
    /// <param name="player">The player.</param>
    public override void SetPlayer(BasePlayer player)
    {
        base.SetPlayer(player);
        // The slot is read from the player's state, so it follows the player passed in.
        SetPlayerSlot(player.GetState().playerSlot);
    }

    #endregion

    #region Getters
    /// <summary>
    /// Gets the type of the menu.
    /// </summary>
    /// <returns>The type</returns>
    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.Pause;
    }
    #endregion
}
