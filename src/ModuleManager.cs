using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manager that holds the game's module pool and useful related methods
/// </summary>
public class ModuleManager : BaseManager
{
    // Module prefabs
    //
    public ActiveModule[] activeModulePrefabs;
    public PassiveModule[] passiveModulePrefabs;
    public DroneEntity[] drones;

    // Module icon prefab
    //
    public ModuleIcon moduleIconPrefab;
    public Sprite unknownModuleIcon;
    public Sprite largeUnknownModuleIcon;
    public Sprite soldOutIcon;
    public Sprite largeSoldOutIcon;
    public Color inactiveFormModuleColor;

    // Internal members
    //
    private MyDictionary<ModuleEnum, ActiveModule> _activeModuleMap = new MyDictionary<ModuleEnum, ActiveModule>();
    private MyDictionary<ModuleEnum, PassiveModule> _passiveModuleMap = new MyDictionary<ModuleEnum, PassiveModule>();
    private MyDictionary<CalsatiaType, DroneEntity> _droneMap = new MyDictionary<CalsatiaType, DroneEntity>();

    // Managers
    //
    private GameState _state = null;
    private PoolManager _pool = null;
    private CanvasManager _canvasManager = null;
    private SaveManager _saveManager = null;
    private PlayerInfoManager _playerInfoManager = null;
    private GameFlowManager _gameFlowManager = null;
    private DebugManager _debugManager = null;

    // Initialize
    //
    protected override void Initialize()
    {
        base.Initialize();

        _state = Managers.GameState;
        _pool = Managers.Pool;
        _canvasManager = Managers.Canvas;
        _saveManager = Managers.Save;
        _playerInfoManager = Managers.PlayerInfo;
        _debugManager = Managers.Debug;
        _gameFlowManager = Managers.GameFlow;

        // Icons are preloaded in a fixed batch since menus pop many at once.
        moduleIconPrefab.EnsurePreloaded(_pool, GameConstants.VeryLargePreloadAmount);

        // -1 preloads the number the pool has been initialized to. Basically all of them (if first time)
        //
        for (int i=0; i < activeModulePrefabs.Length; ++i)
        {
            // Each prefab type fills its map once; a duplicate moduleType makes Add fail.
            activeModulePrefabs[i].EnsurePreloaded(_pool, -1);
            _activeModuleMap.Add(activeModulePrefabs[i].moduleType, activeModulePrefabs[i]);
        }

        for (int i = 0; i < passiveModulePrefabs.Length; ++i)
        {
            passiveModulePrefabs[i].EnsurePreloaded(_pool, -1);
            _passiveModuleMap.Add(passiveModulePrefabs[i].moduleType, passiveModulePrefabs[i]);
        }

        for (int i = 0; i < drones.Length; ++i)
        {
            drones[i].EnsurePreloaded(_pool, -1);
            _droneMap.Add(drones[i].calsatia, drones[i]);
        }
    }

    /// <summary>
    /// Active module prefab getter
    /// </summary>
    public ActiveModule GetActiveModulePrefab(ModuleEnum module)
    {
        ActiveModule prefab = null;

        // A missing module is logged and null is returned, so callers must handle null.
        if (!_activeModuleMap.TryGetValue(module, out prefab))
            Log.Err("Active module not found in manager: " + module);

        return prefab;
    }

    /// <summary>
    /// Passive module prefab getter
    /// </summary>
    public PassiveModule GetPassiveModulePrefab(ModuleEnum module)
    {
        PassiveModule prefab = null;

        if (!_passiveModuleMap.TryGetValue(module, out prefab))
            Log.Err("Passive module not found in manager: " + module);

        return prefab;
    }

    /// <summary>
    /// Get a module prefab, active or passive
    /// </summary>
    public BaseModule GetModulePrefab(ModuleEnum module)
    {
        BaseModule prefab = null;
        // Modules that are neither active nor passive, such as empty, return null.
        if (module.IsActive())
            prefab = GetActiveModulePrefab(module);
        else if (module.IsPassive())
            prefab = GetPassiveModulePrefab(module);

        return prefab;
    }

    /// <summary>
    /// Get a module icon from the pool (no sprite)
    /// </summary>
    public ModuleIcon PopModuleIconFromPool(Transform transform)
    {
        // Manager needs to be initialized to preload the pools accordingly
        EnsureInitialized();

        ModuleIcon icon = _pool.PopFromPool(moduleIconPrefab, transform);
        icon.transform.localPosition = Vector2.zero;

        return icon;
    }

    /// <summary>
    /// Get the module array for a specific calsatia
    /// </summary>
    public ModulesState GetPlayerModules(int playerSlot, int formIndex, bool forceGetCalsatiaModules = false)
    {
        ModulesState result;
        PlayerState playerState = _state.GetPlayerState(playerSlot);
        // Pilots use their pilot loadout unless the caller asks for the calsatia forms anyway.
        if (playerState.isPilot && !forceGetCalsatiaModules)
        {
            result = playerState.GetPilotModules();
        }
        else
        {
            result = playerState.GetCalsatiaFormModules(formIndex);
        }

        return result;
    }


    /// <summary>
    /// Create and initialize all calsatia module forms.
    /// None of the modules will be instantiated nor installed.
    /// Module associations are created and equipped accordingly
    /// </summary>
    public ModulesState[] InitializeCalsatiaModules(PlayerState playerState)
    {
        EnsureInitialized();

        // Calsatias always have two forms: index 0 is Altair and index 1 is Castor, matching
        // formsInfo order.
        ModulesState[] newModuleForms = new ModulesState[GameConstants.MaxForms];
        CalsatiaInfo info = _playerInfoManager.GetCalsatiaInfo(playerState.calsatiaType);
        
        for (int i=0; i < newModuleForms.Length; ++i)
        {
            // Create state for each form
            //
            FormType formType = i == 0 ? FormType.Humanoid : FormType.Beast;
            newModuleForms[i] = new ModulesState(formType);

            // Set loadouts
            //
            InitializeLoadout(playerState, newModuleForms[i], info.formsInfo[i].defaultLoadout);
        }

        return newModuleForms;
    }

    /// <summary>
    /// Calculate the total scrap debt (before sell devaluation) of a calsatia's module forms
    /// </summary>
    public int GetScrapDebt(ModulesState[] moduleForms)
    {
        int price = 0;

        for (int i=0; i < moduleForms.Length; ++i)
        {
            for (int j=0; j < moduleForms[i].activeModules.Length; ++j)
            {
                price += GetBasePrice(moduleForms[i].activeModules[j].GetModule());
            }

            for (int j = 0; j < moduleForms[i].passiveModules.Length; ++j)
            {
                price += GetBasePrice(moduleForms[i].passiveModules[j].GetModule());
            }
        }
        
        // The debt is half of the base total, with no inflation: two active and one passive give
        // 100+100+70 = 270, returned as 135.
        return SellDevaluationAdjust(price);
    }

    /// <summary>
    /// Create and initialize all pilot module forms.
    /// None of the modules will be instantiated nor installed.
    /// Module associations are created and equipped accordingly.
    /// </summary>
    public ModulesState InitializePilotModules(PlayerState playerState)
    {
        ModulesState state;

        PilotInfo pilotInfo = _playerInfoManager.GetPilotInfo(playerState.pilotType);

        state = new ModulesState(FormType.Pilot);
        InitializeLoadout(playerState, state, pilotInfo.pilotLoadout);

        return state;
    }


    private void InitializeLoadout(PlayerState playerState, ModulesState state, ModulesLoadout loadout)
    {
        // Extra loadout entries beyond the slot count are dropped, and slots beyond the loadout
        // stay as created.
        for (int i = 0; i < loadout.activeModules.Length && i < state.activeModules.Length; ++i)
        {
            state.activeModules[i].SetModule(loadout.activeModules[i]);
        }

        for (int i = 0; i < loadout.passiveModules.Length && i < state.passiveModules.Length; ++i)
        {
            state.passiveModules[i].SetModule(loadout.passiveModules[i]);
        }
    }

    /// <summary>
    /// Get the icon for the given module slot
    /// </summary>
    public Sprite GetModuleIcon(ModuleSlot moduleSlot, bool large = false)
    {
        Sprite result = null;

        ModuleEnum module = moduleSlot.GetModule();
        // Empty slots return a null sprite.
        if (!module.IsEmpty())
        {
            // If it is a mystified slot, get the 'unknown' icon
            //
            if (moduleSlot.GetUnlockState() == UnlockStateEnum.Mystified)
            {
                result = GetUnknownModuleIcon(large);
            }
            else
            {
                BaseModule basePrefab = null;
                if (module.IsActive())
                {
                    basePrefab = GetActiveModulePrefab(module);
                }
                else if (module.IsPassive())
                {
                    basePrefab = GetPassiveModulePrefab(module);
                }

                // Throws if the module is neither active nor passive, since the prefab stays null.
                result = basePrefab.GetModuleIcon(moduleSlot, large);
            }
        }

        return result;
    }

    private Sprite GetUnknownModuleIcon(bool large)
    {
        if (!large)
            return unknownModuleIcon;
        else
            return largeUnknownModuleIcon;
    }

    public Sprite GetSoldOutIcon(bool large)
    {
        if (!large)
            return soldOutIcon;
        else
            return largeSoldOutIcon;
    }

    /// <summary>
    /// Get a module's base buy/sell price
    /// </summary>
    public int GetBasePrice(ModuleEnum module)
    {
        int result = 0;

        if (!module.IsEmpty())
        {
            // Base prices: passive 70, active 100, empty 0.
            result = module.IsPassive() ? CurrencyConstants.PassiveModulePrice : CurrencyConstants.ActiveModulePrice;
        }

        return result;
    }
    /// <summary>
    /// Make any adjustments to a module price that devalue selling
    /// </summary>
    public int SellDevaluationAdjust(int price)
    {
        // Truncates toward zero: 135 sells for 67.
        return (int)(price * CurrencyConstants.SellDevaluation);
    }
    /// <summary>
    /// Get a module buy price after inflation
    /// </summary>
    public int GetBuyPrice(ModuleEnum module)
    {
        return _gameFlowManager.InflationAdjustAndRound(GetBasePrice(module));
    }
    /// <summary>
    /// Retrieve a module's sell price
    /// </summary>
    public int GetSellPrice(ModuleEnum module)
    {
        // Sell price is taken after inflation and rounding, then halved.
        return SellDevaluationAdjust(GetBuyPrice(module));
    }


    /// <summary>
    /// Randomize modules
    /// </summary>
    public List<ModuleEnum> GetRandomModules(bool passive, int amount)
    {
        List<ModuleEnum> result = new List<ModuleEnum>();
        EnsureInitialized();
        Dictionary<ModuleEnum, int> census = GetCensus(passive);
        List<ModuleEnum> leastNumerous = GetLeastNumerous(census, passive);

        // Each pick is drawn from the currently rarest unlocked modules and bumps its count, so
        // repeated calls spread offers across the pool. Loops forever if no module is unlocked, or
        // if fewer distinct unlocked modules exist than the amount asked.
        while(result.Count < amount)
        {
            ModuleEnum selection = RandomUtils.RandomElement(leastNumerous);
            census[selection]++;
            // Removing the pick stops it being drawn twice from the same batch before counts are
            // rebuilt.
            leastNumerous.Remove(selection);
            if (!result.Contains(selection))
                result.Add(selection);

            // Once the rarest batch is used up, the next tier is recomputed from the updated
            // counts.
            if (result.Count < amount && leastNumerous.Count == 0)
                leastNumerous = GetLeastNumerous(census, passive);
        }        

        return result;
    }
    /// <summary>
    /// Get the enums of the least used modules
    /// </summary>
    private List<ModuleEnum> GetLeastNumerous(Dictionary<ModuleEnum, int> census, bool passive)
    {
        List<ModuleEnum> result = new List<ModuleEnum>();

        // Starts at the maximum so the first unlocked module sets the lowest count.
        int count = int.MaxValue;

        foreach(ModuleEnum m in census.Keys)
        {
            // Mystified modules are never offered.
            if (GetModuleUnlockState(m) != UnlockStateEnum.Mystified)
            {
                if (census[m] < count)
                {
                    result.Clear();
                    count = census[m];
                }

                // The Clear above and this check together keep every module tied at the lowest
                // count.
                if (census[m] <= count)
                {
                    result.Add(m);
                }
            }
        }

        return result;
    }
    /// <summary>
    /// Count how many times modules appear in the game.
    /// </summary>
    private Dictionary<ModuleEnum, int> GetCensus(bool passive)
    {
        Dictionary<ModuleEnum, int> result = new Dictionary<ModuleEnum, int>();

        if (passive)
        {
            for (int i = 0; i < passiveModulePrefabs.Length; ++i)
            {
                result.Add(passiveModulePrefabs[i].moduleType, 0);
            }
        }
        else
        {
            for (int i = 0; i < activeModulePrefabs.Length; ++i)
            {
                result.Add(activeModulePrefabs[i].moduleType, 0);
            }
        }

        // Both calsatia forms of every player are counted, pilot loadouts are not.
        foreach (var playerState in _state.PlayerStates)
        {
            for (int formIndex=0; formIndex<GameConstants.MaxForms; ++formIndex)
            {
                ModulesState modules = playerState.GetCalsatiaFormModules(formIndex);
                var slots = passive ? modules.passiveModules : modules.activeModules;

                for (int j = 0; j < slots.Length; ++j)
                {
                    var m = slots[j].GetModule();
                    if (!m.IsEmpty())
                    {
                        result[m]++;
                    }
                }
            }
        }

        var stock = _state.ModuleStorage;
        for (int j = 0; j < stock.Length; ++j)
        {
            var m = stock[j].GetModule();
            if (!m.IsEmpty() && m.IsPassive() == passive)
            {
                // Storage holds both kinds, so it is filtered to the requested kind.
                result[m]++;
            }
        }

        return result;
    }

    /// <summary>
    /// Getter for drones
    /// </summary>
    public DroneEntity GetDronePrefab(CalsatiaType calsatia)
    {
        // Throws if no drone prefab was registered for the type.
        return _droneMap[calsatia];
    }

    public UnlockStateEnum GetModuleUnlockState(ModuleEnum module)
    {
        UnlockStateEnum unlockState;

        // Debug flags override the saved state, with unlock-all taking priority over the reverse
        // flag.
        if (_debugManager.GetFlag(DebugFlagEnum.UnlockAllModules))
        {
            unlockState = UnlockStateEnum.Unlocked_Seen;
        }
        else if (_debugManager.GetFlag(DebugFlagEnum.ReverseModuleUnlock))
        {
            unlockState = module.GetUnlockCost() > 0 ? UnlockStateEnum.Unlocked_Seen : UnlockStateEnum.Mystified;
        }
        else
        {
            unlockState = _saveManager.GetModuleUnlockState(module);
        }

        return unlockState;
    }

    public bool AllModulesUnlocked()
    {
        bool result = true;

        foreach (ModuleEnum module in System.Enum.GetValues(typeof(ModuleEnum)))
        {
            if (!module.IsEmpty())
            {
                var status = GetModuleUnlockState(module);
                result &= status != UnlockStateEnum.Mystified;
            }
        }

        return result;
    }

    public void UnlockModule(ModuleEnum module)
    {
        // New unlocks start unseen so the interface can flag them until SetModuleSeen.
        _saveManager.SetModuleUnlockState(module, UnlockStateEnum.Unlocked_Unseen);

        // UNLOCK ACHIEVEMENT    

        Managers.Achievements.OnModuleUnlocked(module);
        
        // UNLOCK ACHIEVEMENT END
    }

    public void SetModuleSeen(ModuleEnum module)
    {
        // Skips the save write when the module is already seen.
        if (GetModuleUnlockState(module) != UnlockStateEnum.Unlocked_Seen)
        {
            _saveManager.SetModuleUnlockState(module, UnlockStateEnum.Unlocked_Seen);
        }
    }
}
