/*
 * Runs the spaceship hub as a chain of modes: player select, module shop, planet select, deploy,
 * then the move to map generation. Initialize decides from game state which optional modes apply
 * and enters the first one. Later steps come from ToNextMode when a planet is chosen, when every
 * player is ready to leave, or when the scene ends. ToNextMode tears down the old mode before
 * setting up the new one, and the teardown after player select respawns every player with the
 * chosen calsatia. A post-spawn spawner makes sure at least one player exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceshipSceneManager : BaseModuleSceneManager
{
    /// <summary>
    /// The order of the modes is set by SelectNextMode, not by these numeric values.
    /// </summary>
    public enum Mode
    {
        Undefined = 0,
        PlayerSelect = 100,
        ModuleShop = 200,
        PlanetSelect = 300,
        Deploy = 400,
        NextScene = 500
    }

    public MultiplayerMenuCursors calsatiaSelectCursorsPrefab;
    public CalsatiaSelectMenu calsatiaSelectMenuPrefab;
    public NextPlanetMenu nextPlanetMenuPrefab;
    /// <summary>
    /// Seconds waited after each player deploys in DeployCoroutine.
    /// </summary>
    public float playerDeployDelay;
    
    /// <summary>
    /// Players who called ReadyToLeave; it is cleared whenever everyone is ready, so it can be used
    /// again.
    /// </summary>
    private List<BasePlayer> _readyToLeavePlayers = new List<BasePlayer>();
    private bool _showPlanetSelect;
    private bool _showPlayerSelect;
    private bool _showShop;
    private Mode _mode;
    /// <summary>
    /// True while players are being replaced at the end of player select, so OnPlayerCreated does
    /// not deploy them itself.
    /// </summary>
    private bool _rebuildingSelectedPlayers;
    private CalsatiaSelectMenu _calsatiaSelectMenu;
    private MultiplayerMenuCursors _calsatiaSelectCursors;

    #region init

    protected override void Initialize()
    {
        base.Initialize();

        // Players who already have a calsatia skip selection; a fresh selection marks the start of
        // a new run.
        _showPlayerSelect = !AreCalsatiasAlreadySelected();
        // Planet select appears only after reaching a higher world tier than the run started in;
        // the shop also appears then, or whenever scrap is at least 70.
        _showPlanetSelect = _gameState.WorldTierReached > _gameState.WorldTierStarted;
        _showShop = _gameState.WorldTierReached > _gameState.WorldTierStarted || Managers.GameState.Scrap >= 70;

        if (_showPlayerSelect)
        {
            Managers.GameState.RunStartDateTime = System.DateTime.Now;
        }
        
        Managers.Tutorial.OnTutorialCondition(TutorialType.Intro);
        
        Managers.Event.onRemovingPlayer += OnRemovingPlayer;
        // Spawn runs at the PostSpawn stage of SpawnManager rather than immediately.
        Managers.Spawn.RegisterSpawner(SpawnOrderEnum.PostSpawn, Spawn);
        
        // _mode starts as Undefined, so this first call has no teardown and enters the first mode
        // that should be shown.
        ToNextMode();
    }

    private void Spawn()
    {
        // Makes sure there is a player; in the editor, a missing accept input falls back to the
        // keyboard so a player can still start.
        if (_gameState.GetPlayerCount() <= 0)
        {
            InputMethodEnum inputMethod = Managers.Input.GetLastAcceptInputMethod();
            if (inputMethod == InputMethodEnum.None && Application.isEditor)
            {
                inputMethod = InputMethodEnum.Keyboard;
            }
            Managers.Players.StartPlayer(inputMethod);
        }
    }

    private bool AreCalsatiasAlreadySelected()
    {
        bool alreadySelected = false;
        // A single player with a known calsatia is enough; the loop stops at the first one.
        for (int i = 0; i < _gameState.PlayerStates.Count && !alreadySelected; i++)
        {
            if (_gameState.PlayerStates[i].calsatiaType != CalsatiaType.Unknown)
            {
                alreadySelected = true;
            }
        }

        return alreadySelected;
    }

    #endregion

    #region mode control

    private void ToNextMode()
    {
        Mode oldMode = _mode;
        // The mode advances before the old one is torn down, so code running during teardown,
        // including OnPlayerCreated, already sees the new _mode.
        SelectNextMode();
        
        switch (oldMode)
        {
            case Mode.PlayerSelect:
            {
                _calsatiaSelectCursors.Remove(RemoveReasonEnum.Destroyed);
                Destroy(_calsatiaSelectMenu.gameObject);
                
                List<int> playerSlots = new List<int>();
                playerSlots.AddRange(_playersManager.GetPlayerSlots()); //this is to take a copy of the slots to avoid any collection modification issues
                
                // This matters when the next mode is Deploy: without the flag, the respawned
                // players would be deployed by OnPlayerCreated as well as by DeployCoroutine.
                _rebuildingSelectedPlayers = true;
                for (int i = 0; i < playerSlots.Count; i++)
                {
                    _playersManager.ReplacePlayer(playerSlots[i], SpawnCauseEnum.Player_CalsatiaSelected);
                }
                _rebuildingSelectedPlayers = false;

                _canvasManager.ShowUI();

                break;
            }
            case Mode.ModuleShop:
                _canvasManager.ShowPlayerUI(false);
                break;
        }

        switch (_mode)
        {
            case Mode.PlayerSelect:
                CreateCalsatiaSelectMenu();
                _canvasManager.ShowUI(UIDisplayEnum.PressStartToJoin);
                break;
            case Mode.ModuleShop:
                // Existing shop stock is kept; a new set is rolled only when none is stored.
                if (_gameState.ShopBuyModules == null)
                {
                    InitializeBuyModules();
                }
                _canvasManager.ShowPlayerUI(true);
                OpenModuleMenu();
                Managers.Tutorial.OnTutorialCondition(TutorialType.Spaceship);
                break;
            case Mode.PlanetSelect:
                OpenPlanetSelectMenu();
                break;
            case Mode.Deploy:
                StartCoroutine(DeployCoroutine());
                break;
            case Mode.NextScene:
                _gameFlowManager.ToMapGenerator();
                break;
        }
    }

    /// <summary>
    /// Recurses past any mode that ShouldShowMode rejects: with player select, shop and planet
    /// select all hidden, Undefined steps straight through to Deploy.
    /// </summary>
    private void SelectNextMode()
    {
        switch (_mode)
        {
            case Mode.Undefined:
                _mode = Mode.PlayerSelect;
                break;
            case Mode.PlayerSelect:
                _mode = Mode.ModuleShop;
                break;
            case Mode.ModuleShop:
                _mode = Mode.PlanetSelect;
                break;
            case Mode.PlanetSelect:
                _mode = Mode.Deploy;
                break;
            case Mode.Deploy:
                _mode = Mode.NextScene;
                break;
        }

        if (!ShouldShowMode(_mode))
        {
            SelectNextMode();
        }
    }

    private bool ShouldShowMode(Mode mode)
    {
        bool show = mode switch
        {
            Mode.PlayerSelect => _showPlayerSelect,
            Mode.ModuleShop => _showShop,
            Mode.PlanetSelect => _showPlanetSelect,
            _ => true
        };

        // The debug manager has the final say on whether a mode shows.
        show = Managers.Debug.OverrideShouldShowSpaceshipMode(mode, show);
        return show;
    }

    public Mode GetMode()
    {
        return _mode;
    }

    #endregion
    
    #region calsatia

    private void CreateCalsatiaSelectMenu()
    {
        if (_calsatiaSelectMenu != null)
        {
            // An earlier menu and its cursors are removed before new ones are created.
            _calsatiaSelectMenu.cursors.Remove(RemoveReasonEnum.Reinitialization);
            Destroy(_calsatiaSelectMenu.gameObject);
        }
        
        _calsatiaSelectMenu = Instantiate(calsatiaSelectMenuPrefab, Managers.WorldCanvas.transform);
        _calsatiaSelectCursors = calsatiaSelectCursorsPrefab.InstantiateActive(Managers.WorldCanvas.transform);
        _calsatiaSelectCursors.defaultMenu = _calsatiaSelectMenu;
        _calsatiaSelectCursors.SetGameObjectActive(true);
        _calsatiaSelectMenu.SetCursors(_calsatiaSelectCursors);
    }

    public CalsatiaSelectMenu GetCalsatiaSelectMenu()
    {
        return _calsatiaSelectMenu;
    }

    #endregion

    #region planet
    
    private void OpenPlanetSelectMenu()
    {
        Managers.Canvas.CreateUI(UILayerEnum.Menu, nextPlanetMenuPrefab);
    }
    
    public void OnPlanetSelected(World world)
    {
        // Records the chosen world before moving on from planet select.
        _gameState.WorldTierReached = world.tier;
        _gameState.WorldIndexWithinTier = world.indexInTier;
        ToNextMode();
    }

    #endregion

    #region shop

    private void InitializeBuyModules()
    {
        _gameState.ShopBuyModules = new ModuleSlot[GameConstants.ShopBuyModuleSlots];
        // Two hidden and two normal modules are rolled; even slots take hidden rolls and odd slots
        // normal ones, so slots 0 to 3 get hidden 0, normal 0, hidden 1, normal 1, and i/2 has to
        // stay below 2.
        List<ModuleEnum> hiddenModuleRolls = Managers.Module.GetRandomModules(false, 2);
        List<ModuleEnum> normalModuleRolls = Managers.Module.GetRandomModules(true, 2);
        for (int i = 0; i < GameConstants.ShopBuyModuleSlots; i++)
        {
            ModuleEnum module = i % 2 == 1 ? normalModuleRolls[i/2] : hiddenModuleRolls[i/2];
            _gameState.ShopBuyModules[i] = new ModuleSlot(ModuleLocationEnum.Shop, ModuleSlotType.Universal, FormType.None);
            _gameState.ShopBuyModules[i].SetModule(module);
        }
    }

    #endregion

    #region deploy

    private IEnumerator DeployCoroutine()
    {
        // Clears the shop stock, so the next shop visit rolls a new set.
        _gameState.ShopBuyModules = null;

        WaitForSeconds wait = new WaitForSeconds(playerDeployDelay);
        List<BasePlayer> players = _playersManager.GetPlayers();
        for (int i = 0; i < players.Count; i++)
        {
            // Only SpaceshipPlayer instances deploy and wait out the delay; any other players are
            // skipped without a wait.
            if (players[i] is SpaceshipPlayer player)
            {
                player.DeployFromShip();
                yield return wait;
            }
        }
    }

    public void ReadyToLeave(BasePlayer player)
    {
        _readyToLeavePlayers.Add(player);
        CheckIfAllPlayersReady();
    }

    private void OnRemovingPlayer(BasePlayer player, RemoveReasonEnum reason)
    {
        // The check runs one frame later, so it sees the player list after the removal event
        // rather than during it.
        StartCoroutine(TimeUtils.DoAfterFrames(
            ()=>{ CheckIfAllPlayersReady(); },
            1));
    }

    private void CheckIfAllPlayersReady()
    {
        // With no players at all, this stays true and the mode advances.
        bool allPlayersReady = true;
        List<BasePlayer> players = _playersManager.GetPlayers();
        for (int i = 0; i < players.Count && allPlayersReady; i++)
        {
            if (!_readyToLeavePlayers.Contains(players[i]))
            {
                allPlayersReady = false;
            }
        }

        if (allPlayersReady)
        {
            _readyToLeavePlayers.Clear();
            ToNextMode();
        }
    }

    #endregion

    #region scene events

    public override void OnSceneEnded(bool failure = false)
    {
        // Ending the scene advances to the next mode.
        ToNextMode();
    }

    public override StageCategoryEnum GetStageCategory()
    {
        return StageCategoryEnum.Spaceship;
    }

    public override bool HasSceneBounds()
    {
        return false;
    }

    public override void OnPlayerCreated(BasePlayer player, SpawnCauseEnum origin)
    {
        base.OnPlayerCreated(player, origin);
        
        // Players who join during deployment are launched at once; those rebuilt when the calsatia
        // selection ends are left to DeployCoroutine.
        if (_mode == Mode.Deploy && !_rebuildingSelectedPlayers && player is SpaceshipPlayer spaceshipPlayer)
        {
            spaceshipPlayer.DeployFromShip();
        }
    }

    public override bool AllowNewPlayerStart()
    {
        return true;
    }

    #endregion
}
