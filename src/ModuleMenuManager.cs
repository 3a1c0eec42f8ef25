using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Manager of all in-game menus
/// </summary>
public class ModuleMenuManager : BaseManager
{
    // Menus
    //
    public MultiplayerMenuCursors cursorsPrefab;
    public ModuleMenu_Storage moduleMenuStoragePrefab;
    public ModuleMenu_Shop moduleMenuShopPrefab;
    public ModuleMenu_Player playerMenuPrefabVertical;
    public ModuleMenu_Player playerMenuPrefabHorizontal;

    // Menu container
    //
    public RectTransform moduleMenuContainerPrefab;

    // derived assets
    //
    private ModuleManager _moduleManager = null;
    private GameState _gameState = null;

    // created
    //
    private RectTransform _moduleMenuContainer = null;
    private ModuleMenu_Player _currentScalePlayerMenuPrefab = null;
    private ModuleMenu_Storage _moduleMenu_storage = null;
    private ModuleMenu_Shop _moduleMenu_shop = null;
    private ModuleMenu_Player[] _moduleMenu_players = new ModuleMenu_Player[GameConstants.MaxPlayers];
    private MultiplayerMenuCursors _moduleCursors = null;

    private List<MultiPlayerMenu> _menus = new List<MultiPlayerMenu>();

    /// <summary>
    /// Perform manager initialization logic
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();

        _moduleManager = Managers.Module;
        _gameState = Managers.GameState;
    }

    /// <summary>
    /// Called whenever the menu is possibly re-created (game start, scene change, UI scale change).
    /// This has to preserve the editor configuration, and momentarily pop open & closed in order to create
    /// instances of the cursor and module menus.
    /// </summary>
    public void CreateMenus()
    {
        // Recreated menus copy the current open state, so a rebuild while open keeps them visible.
        bool initiallyOpen = IsMenuOpen();

        UpdateScalablePrefabs(Managers.UI.GetPlayerUIScale());

        // Only initialize once per game, module menu is a persistent global thing
        //
        bool init = _moduleMenuContainer == null;
        // The container and the event handlers are set up only on the first call; later calls
        // would otherwise subscribe again.
        if (init)
        {
            // Get menu container
            //
            _moduleMenuContainer = Managers.Canvas.CreateUI(UILayerEnum.Menu, moduleMenuContainerPrefab, initiallyOpen);

            // Callback for UI scale change
            //
            Managers.Event.onPlayerUIScaleChanged += OnPlayerUIScaleChanged;

            // Clean up upon RemovePlayer
            Managers.Event.onPlayerRemoved += (x,y) => { CreateMenus(); };
        }

        // Replace menus
        _moduleMenu_storage  = CreateMenu(_moduleMenu_storage, moduleMenuStoragePrefab, initiallyOpen);

        // Outside the spaceship any earlier shop menu is kept as it is, and the shop connections
        // still use it.
        if (Managers.Scene.GetStageCategory() == StageCategoryEnum.Spaceship)
        {
            // Shop only for spaceship
            _moduleMenu_shop = CreateMenu(_moduleMenu_shop, moduleMenuShopPrefab, initiallyOpen);
        }

        // player menus can be scaled to UI scale so check to recreate with the correct prefab
        // e.g. unpaused and paused while on menu, going between spaceship and island
        //
        for (int i = 0; i < _moduleMenu_players.Length; ++i)
        {
            // Player menus are always rebuilt so they use the prefab for the current UI scale.
            RemoveMenu(_moduleMenu_players[i]);
            _moduleMenu_players[i] = null;
        }

        // Initialize player menu for each player
        //
        Managers.Players.ForEachPlayer(x => 
        {
            InitializePlayerMenu(x.GetState().playerSlot);
        }
        , false);

        // Replace the cursors
        //
        if(!init)
        {
            // The old cursors belong to the previous menus and are dropped before the new ones are
            // pooled.
            _moduleCursors.Remove(RemoveReasonEnum.Reinitialization);
        }

        // Cursors are created after the player menus because InitializePlayerCursor selects each
        // player's menu.
        _moduleCursors = Managers.Pool.PopFromPool(cursorsPrefab, _moduleMenuContainer.transform, initiallyOpen);

        _moduleCursors.defaultMenu = _moduleMenu_storage;
        _moduleCursors.exitMenu = _moduleMenu_storage;

        Managers.Players.ForEachPlayer(x =>
        {
            InitializePlayerCursor(x.GetState().playerSlot);
        },
            false);

        for (int i=0; i<_menus.Count; ++i)
        {
            _menus[i].SetCursors(_moduleCursors);
        }
    }

    /// <summary>
    /// Generate a menu of given type, given prefab, within Module Menu Container
    /// </summary>
    private T CreateMenu<T>(T oldMenu, T menuPrefab, bool active) where T : MultiPlayerMenu
    {
        RemoveMenu(oldMenu);
        // Menus are instantiated rather than pooled because the pool keys on the prefab, which
        // changes with scale.
        T newMenu = menuPrefab.InstantiateActive<T>(_moduleMenuContainer.transform, active);
        _menus.Add(newMenu);
        return newMenu;
    }

    /// <summary>
    /// Remove menu... can't pool this since pool uses prefab as reference point
    /// </summary>
    private void RemoveMenu(MultiPlayerMenu menu)
    {
        if (menu != null)
        {
            _menus.Remove(menu);
            Destroy(menu.gameObject);
        }
    }

    /// <summary>
    /// Update UI-dependant prefabs
    /// </summary>
    private void UpdateScalablePrefabs(PlayerUIScaleEnum scale)
    {
        // Three or four players use the horizontal layout, fewer use the vertical one.
        _currentScalePlayerMenuPrefab = scale == PlayerUIScaleEnum.ThreeOrFourPlayers ? playerMenuPrefabHorizontal : playerMenuPrefabVertical;
    }

    /// <summary>
    /// Open module menu (and subsequent callbacks, focus...) to current scene's player queue.
    /// </summary>
    public void OpenModuleMenu(BaseMenu previousMenu = null)
    {
        if (!IsMenuOpen())
        {
            _moduleMenuContainer.SetGameObjectActive(true);
            _moduleMenu_storage.OpenMenu(previousMenu);

            for (int i=0; i<_menus.Count; ++i)
            {
                _menus[i].SetGameObjectActive(true);
            }
            
            _moduleCursors.SetGameObjectActive(true);

            // Make sure every player's panel is initialized
            var playerList = Managers.Players.GetPlayers();
            for (int i = 0; i < playerList.Count; ++i)
            {
                EnsurePlayerUIInitialized(playerList[i].GetState().playerSlot);
            }

            // Callback for new players
            Managers.Event.onPlayerCreated += OnPlayerCreated;

            // Show scrap UI, the previous state is restored on close
            Managers.Canvas.PushUIShowState();
            Managers.Canvas.ShowUI(UIDisplayEnum.Scrap);


            Managers.Tutorial.OnTutorialCondition(TutorialType.Modules);
        }
    }

    /// <summary>
    /// Close the module menu and restore the previous UI state
    /// </summary>
    public void CloseModuleMenu()
    {
        if (IsMenuOpen())
        {
            // Any module held by a cursor is put down before the menus refresh and hide.
            _moduleCursors.ForEachCursor(x =>
            {
                ((ModuleCursor)x).OffloadModule();
            });

            for (int i = 0; i < _menus.Count; ++i)
            {
                _menus[i].Refresh();
            }
            _moduleMenuContainer.SetGameObjectActive(false);
            Managers.Event.onPlayerCreated -= OnPlayerCreated;

            Managers.Canvas.PopUIShowState();
        }
    }
    /// <summary>
    /// Whether the module menu is open
    /// </summary>
    private bool IsMenuOpen()
    {
        // Throws before CreateMenus has made the container.
        return _moduleMenuContainer.IsActive();
    }

    public MultiplayerMenuCursors GetModuleCursors()
    {
        return _moduleCursors;
    }

    /// <summary>
    /// Callback for player creation.
    /// </summary>
    public void OnPlayerCreated(BasePlayer player, SpawnCauseEnum origin)
    {
        // Ignore temporary cursors from selection
        if (!player.GetState().IsCalsatiaSelect())
        {
            int slot = player.GetState().playerSlot;
            EnsurePlayerUIInitialized(slot);
        }
    }

    public void OnPlayerUIScaleChanged(PlayerUIScaleEnum scale)
    {
        // Scale changes before the first CreateMenus are ignored; the prefab is picked then
        // anyway.
        if (_moduleMenuContainer != null)
        {
            UpdateScalablePrefabs(scale);
            CreateMenus();
        }
    }

    
    /// <summary>
    /// Making sure that the player panel initializes regardless
    /// of whether a player is created before/after the menu opens
    /// In the rare case slot being requested has no player this wil be a nop.
    /// </summary>
    private void EnsurePlayerUIInitialized(int playerSlot)
    {
        // A slot with a menu is left alone, so calls on open and on creation do not duplicate
        // panels.
        if (_moduleMenu_players[playerSlot] == null)
        {
            InitializePlayerMenu(playerSlot);
            InitializePlayerCursor(playerSlot);
        }
    }

    
    /// <summary>
    /// Initialize an individual player menu
    /// In the rare case slot being requested has no player this wil be a nop.
    /// </summary>
    private void InitializePlayerMenu(int playerSlot)
    {
        // Empty slots are skipped, leaving the menu entry null.
        if (Managers.Players.GetPlayer(playerSlot, false) != null)
        {
            _moduleMenu_players[playerSlot] = CreateMenu(_moduleMenu_players[playerSlot], _currentScalePlayerMenuPrefab, IsMenuOpen());
            _moduleMenu_players[playerSlot].Initialize(playerSlot);
        }
    }

    /// <summary>
    /// Create pointer and interaction logic (menu initialization) for an individual player.
    /// In the rare case slot being requested has no player this wil be a nop.
    /// </summary>
    private void InitializePlayerCursor(int playerSlot)
    {
        if (Managers.Players.GetPlayer(playerSlot, false) != null)
        {
            _moduleCursors.GetCursor(playerSlot).SetMenuConnections(GetMenuConnections(playerSlot));

            ModuleMenu_Player playerMenu = _moduleMenu_players[playerSlot];
            _moduleCursors.SelectMenu(playerSlot, playerMenu, playerMenu.GetDefaultPosition());
        }
    }
    
    
    public void EnableMenuMovement(bool enable)
    {
        _moduleCursors.EnableMovement(enable);
    }

    public ModuleCursor GetModuleCursor(int playerSlot)
    {
        return (ModuleCursor)_moduleCursors.GetCursor(playerSlot);
    }

    

    /// <summary>
    /// Gather a free module slot, if available. "Free" looks at the player modules menu first,
    /// then the Storage menu. Casting scripts will return null if no slots found in any menu.
    /// The casting script -has- to check the return value for null.
    /// </summary>
    public ModuleSlot GetFreeModuleSlot(int playerSlot, bool passive, out MultiPlayerMenu menu, out Vector2i position)
    {
        menu = null;
        ModuleSlot result = null;
        position = Vector2i.zero;

        // Player forms are searched first, in form order, and the search stops at the first empty
        // slot.
        for (int i = 0;
            i < GameConstants.MaxForms &&
            result == null;
            ++i)
        {
            var modules = _moduleManager.GetPlayerModules(playerSlot, i, true);
            var searchedModuleArray = passive ? modules.passiveModules : modules.activeModules;

            for (int j = 0;
                j < searchedModuleArray.Length &&
                result == null;
                ++j)
            {
                // Check PlayerState for empty slots
                //
                if (searchedModuleArray[j].IsEmpty())
                {
                    result = searchedModuleArray[j];
                    menu = _moduleMenu_players[playerSlot];
                    position = _moduleMenu_players[playerSlot].GetModulePosition(i, passive, j);
                }
            }
        }

        // Storage is used only when both forms are full; if it is full too, null is returned.
        if (result == null)
        {
            var searchedStorage = _gameState.ModuleStorage;

            for (int j = 0;
                j < searchedStorage.Length &&
                result == null;
                ++j)
            {
                // Check storage if no PlayerState slots
                //
                if (searchedStorage[j].IsEmpty())
                {
                    result = searchedStorage[j];
                    menu = _moduleMenu_storage;
                    position = _moduleMenu_storage.GetStorageSlotPosition(j);
                }
            }
        }
        
        return result;
    }

    /// <summary>
    /// Build the cursor connections between the player, storage and shop menus
    /// </summary>
    public List<MenuToMenuConnection> GetMenuConnections(int playerSlot)
    {
        List<MenuToMenuConnection> result = new List<MenuToMenuConnection>();

        // Left and right both lead from the player menu to storage, whichever way the player
        // moves.
        result.Add(new MenuToMenuConnection(_moduleMenu_players[playerSlot], _moduleMenu_storage, Vector2i.left));
        result.Add(new MenuToMenuConnection(_moduleMenu_players[playerSlot], _moduleMenu_storage, Vector2i.right));

        // The shop links exist only when a shop menu exists, which is only created in the
        // spaceship.
        if (_moduleMenu_shop != null)
        {
            // storage and shop
            result.Add(new MenuToMenuConnection(_moduleMenu_shop, _moduleMenu_storage, Vector2i.up));
            result.Add(new MenuToMenuConnection(_moduleMenu_shop, _moduleMenu_storage, Vector2i.down));

            // player and shop
            result.Add(new MenuToMenuConnection(_moduleMenu_players[playerSlot], _moduleMenu_shop, Vector2i.left));
            result.Add(new MenuToMenuConnection(_moduleMenu_players[playerSlot], _moduleMenu_shop, Vector2i.right));
        }


        return result;
    }
}
