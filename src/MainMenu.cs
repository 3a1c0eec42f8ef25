/*
 * Main title menu. Start creates the sub-menus, then the text options, then the icon options. The
 * unlocks sub-menu exists only when anything can be unlocked. The text options are continue or
 * start, unlocks, codex, and outside demo station mode also options and exit. The icon options are
 * social links outside demo mode, plus patch notes. Icon options are placed by fixed anchors along
 * a row instead of on the grid. Horizontal movement remembers which first-column item was left,
 * and the back button jumps to exit when it exists.
 */
using UnityEngine;

public class MainMenu : SinglePlayerMenu
{
    protected override void Initialize()
    {
        base.Initialize();
        _state = Managers.GameState;
        _mainMenuManager = (MainMenuManager)Managers.Scene;
    }

    protected override void Start()
    {
        // Sub-menus are created before options, because CreateOptions checks _unlocksMenu and
        // builds commands that target the sub-menus.
        CreateSubMenus();
        CreateOptions();
        base.Start();

        // The unlocks tutorial condition fires once the save holds at least 5 cores.
        if (Managers.Save.Cores >= 5)
        {
            Managers.Tutorial.OnTutorialCondition(TutorialType.Unlocks);
        }
    }

    private void CreateSubMenus()
    {
        _shortcutSelectMenu = _canvasManager.CreateUI<ShortcutSelectMenu>(UILayerEnum.Menu, shortcutSelectMenuPrefab, false, false);
        _codexMenu = _canvasManager.CreateUI<CodexMenu>(UILayerEnum.Menu, codexMenuPrefab, false, false);
        _optionsMenu = _canvasManager.CreateUI<OptionsMenu>(UILayerEnum.Menu, optionsMenuPrefab, false, false);
        if (Managers.Unlocks.CanUnlockAnything())
        {
            _unlocksMenu = _canvasManager.CreateUI<UnlocksMenu>(UILayerEnum.Menu, unlocksMenuPrefab, false, false);
        }
    }

    private void CreateOptions()
    {
        // A suspended save replaces the start option with a continue option.
        if (Managers.Save.IsSuspendSaveAvailable())
        {
            AddTextOptionFromPrefab(new ContinueSuspendCommand());
        }
        else
        {
            AddTextOptionFromPrefab(AddNewPlayerQuestionIfNecessary(new StartGameCommand(this)));
        }
        if (_unlocksMenu != null)
        {
            AddTextOptionFromPrefab(new NextMenuCommand(this, _unlocksMenu));
        }
        AddTextOptionFromPrefab(new NextMenuCommand(this, _codexMenu));
        if (!GameConstants.DemoStationMode)
        {
            AddTextOptionFromPrefab(new NextMenuCommand(this, _optionsMenu));
            AddTextOptionFromPrefab(new ExitGameCommand(this));
            // In demo station mode _exitPosition stays -1, so OnBackButtonPressed does nothing
            // there.
            _exitPosition = _options.Count - 1;
        }

        // Everything added from here on is an icon option, and _iconOptionsCount records how many
        // there are.
        _firstIconOption = _options.Count;
        if (!GameConstants.DemoStationMode)
        {
            for (int i = 0; i < socialMediaURLs.Length; ++i)
            {
                SocialMediaUrl social = socialMediaURLs[i];
                IconOption option = AddOptionFromPrefab(socialMediaOptionPrefab, new OpenUrlCommand(this, social.icon, social.type, social.url));
                option.selectionMark.sprite = social.selectionMark;
            }
        }
        AddOptionFromPrefab(patchNotesOptionPrefab, new ShowPatchNotesCommand(this));
        _iconOptionsCount = _options.Count - _firstIconOption;
    }

    protected override void PositionOption(BaseMenuOption option, int optionOrder, Vector2 anchorOffset)
    {
        // Icon options skip the grid layout. Each one gets a single-point anchor and is fitted to
        // it.
        if (optionOrder >= _firstIconOption)
        {
            RectTransform rect = option.GetComponent<RectTransform>();
            option.ResetScale();
            rect.anchorMin = GetIconOptionAnchor(optionOrder);
            rect.anchorMax = rect.anchorMin;
            rect.FitToAnchors();
            return;
        }
        base.PositionOption(option, optionOrder, anchorOffset);
    }

    /// <summary>
    /// Example: three icon options, the first at ordinal 6. Ordinal 6 gives posInOptions 1 and
    /// reverse 2, and ordinal 8 gives 3 and reverse 0. The reverse index goes through
    /// IconXAnchorConverter for x, and y is fixed at IconYAnchor.
    /// </summary>
    private Vector2 GetIconOptionAnchor(int optionOrder)
    {
        int posInOptions = optionOrder - _firstIconOption + 1;
        int reversePosInOptions = _iconOptionsCount - posInOptions;
        return new Vector2(IconXAnchorConverter.Convert(reversePosInOptions), IconYAnchor);
    }

    private void AddTextOptionFromPrefab(ICommand command)
    {
        AddOptionFromPrefab(optionPrefab, command, true);
    }

    /// <summary>
    /// Pads the current row with downward redirects until the option count is a multiple of
    /// _columns.
    /// </summary>
    protected override void NewRow()
    {
        while (_options.Count % _columns != 0)
        {
            AddRedirect(Vector2i.down);
        }
    }

    /// <summary>
    /// Example: with 2 columns, moving from position 4 (column 0) to 5 stores 4. A later move from
    /// 7 (column 1) into column 0 returns 4 instead of 6. Before any move out of column 0, the
    /// stored position is 0.
    /// </summary>
    protected override int ProcessHorizontalMovement(int horizontal)
    {
        int oldPosition = GetSelectedItemPosition();
        int finalPosition = base.ProcessHorizontalMovement(horizontal);
        if (oldPosition != finalPosition)
        {
            int oldColumn = oldPosition % _columns;
            int newColumn = finalPosition % _columns;

            if (oldColumn == 0 && newColumn != 0)
            {
                _firstColumnSelectedPosition = oldPosition;

            }
            else if (oldColumn != 0 && newColumn == 0)
            {
                finalPosition = _firstColumnSelectedPosition;
            }
        }
        return finalPosition;
    }

    public void StartMode(GameModeEnum mode)
    {
        _state.GameMode = mode;
        _shortcutSelectMenu.TransitionFrom(this);
    }

    /// <summary>
    /// Only in demo station mode is the command wrapped, with a newly created confirm menu, so a
    /// new-player check runs first. Otherwise the command is returned unchanged.
    /// </summary>
    private ICommand AddNewPlayerQuestionIfNecessary(ICommand command)
    {
        ICommand finalCommand;
        if (GameConstants.DemoStationMode)
        {
            NewPlayerConfirmMenu confirmMenu = _canvasManager.CreateUI<NewPlayerConfirmMenu>(UILayerEnum.Menu, newPlayerConfirmMenuPrefab, false, false);
            confirmMenu.SetBaseCommand(command);
            finalCommand = new NewPlayerCheckCommand(command, this, confirmMenu);
        }
        else
        {
            finalCommand = command;
        }
        return finalCommand;
    }

    public override void Refresh()
    {
        // Sub-menus are refreshed before this menu's own base refresh.
        _shortcutSelectMenu.Refresh();
        _optionsMenu.Refresh();
        _confirmMenu.Refresh();
        _codexMenu.Refresh();
        base.Refresh();
    }

    public override bool IsFromMainMenu()
    {
        return true;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The scene manager is told each time this menu becomes active or inactive.
        _mainMenuManager.OnMainMenuActive(true);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _mainMenuManager.OnMainMenuActive(false);
    }

    public override void OnBackButtonPressed()
    {
        if (_exitPosition >= 0)
        {
            SelectItem(_exitPosition);
            Managers.Haptics.OnMenuMove(_playerSlot);
        }
    }

    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.MainMenu;
    }

    [System.Serializable]
    public class SocialMediaUrl
    {
        public WebsiteEnum type;
        public Sprite icon;
        public Sprite selectionMark;
        public string url;
    }

    public TextMenuOption optionPrefab;
    public IconOption socialMediaOptionPrefab;
    public BaseMenuOption patchNotesOptionPrefab;
    public NewPlayerConfirmMenu newPlayerConfirmMenuPrefab;
    public OptionsMenu optionsMenuPrefab;
    public CodexMenu codexMenuPrefab;
    public UnlocksMenu unlocksMenuPrefab;
    public ShortcutSelectMenu shortcutSelectMenuPrefab;
    public PatchNotesDisplay patchNotesDisplayPrefab;

    public SocialMediaUrl[] socialMediaURLs;

    private GameState _state;
    private MainMenuManager _mainMenuManager;
    private OptionsMenu _optionsMenu;
    private CodexMenu _codexMenu;
    private UnlocksMenu _unlocksMenu;
    private ShortcutSelectMenu _shortcutSelectMenu;
    private int _exitPosition = -1;

    private int _firstIconOption;
    private int _iconOptionsCount;
    private int _firstColumnSelectedPosition;

    private const float IconYAnchor = 0.25f;

    private static readonly FloatConverter IconXAnchorConverter = new FloatConverter(-0.1f, 0.93f);
}
