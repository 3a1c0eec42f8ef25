/*
 * Static registry that finds every BaseManager in the loaded scene, files it by type and
 * initializes them all in one pass. Persistent managers survive scene loads and are filed once,
 * with later copies destroyed. Other managers are collected again after each scene unload, because
 * unloading resets the init state and the next EnsureInitialized rescans. Each manager is filed
 * under its own type and each base type below BaseManager, and the static properties look
 * instances up through GetManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// Facade to the various components' start up and script execution order. Must be in the special
// Boot scene.
public static class Managers
{
    /// <summary>
    /// Never cleared, so the first instance of each persistent type stays registered across scenes.
    /// </summary>
    public static Dictionary<Type, BaseManager> PersistentManagers = new Dictionary<Type, BaseManager>();
    private static MyDictionary<Type, BaseManager> NonPersistentManagers = new MyDictionary<Type, BaseManager>();

    private static InitStateEnum _initState = InitStateEnum.Uninitialized;

    static Managers()
    {
        Log.Debug("Game started: registering sceneUnloaded event");
        SceneManager.sceneUnloaded += OnSceneUnloaded;

        Cursor.visible = Application.isEditor;
    }

    public static void EnsureInitialized()
    {
        if (_initState == InitStateEnum.Uninitialized)
        {
            // The state moves to Initializing before the work starts, so a nested
            // EnsureInitialized during it returns at once instead of starting a second pass.
            _initState = InitStateEnum.Initializing;
            Initialize();
        }
    }

#pragma warning disable 414
    private static void Initialize()
    {
        // Get all the managers in the scene
        Log.Debug("Initializing managers for scene '" + SceneManager.GetActiveScene().name + "'.");
        // Only the scene-bound registry is rebuilt; persistent managers from earlier scenes stay,
        // and new copies found here are checked against them in AddPersistentManager.
        NonPersistentManagers.Clear();
        var managers = GameObject.FindObjectsOfType(typeof(BaseManager));
        foreach (BaseManager manager in managers)
        {
            AddManager(manager);
        }

        // Localize
        LocalizationUtils.Localize();

        // Initialize managers
        InitializeManagers(PersistentManagers);
        // Persistent managers are initialized before scene managers, so they are ready by the time
        // the scene managers initialize.
        InitializeManagers(NonPersistentManagers);

        // Debug here is this class's DebugManager property, not UnityEngine.Debug.
        Debug.OverrideInitialValues();

        _initState = InitStateEnum.Initialized;
    }
#pragma warning restore 414

    private static void InitializeManagers(Dictionary<Type, BaseManager> managers)
    {
        // Copy the keys, to avoid list modification while iterating
        var keys = new List<Type>();
        keys.AddRange(managers.Keys);

        // Ensure all managers are initialized
        for (int i = 0; i < keys.Count; i++)
        {
            // Because a manager is filed under several types, the same instance can be reached
            // more than once in this loop.
            managers[keys[i]].EnsureInitialized();
        }
    }

    // Most used manager getters for easy access.
    public static AchievementsManager Achievements { get { return GetManager<AchievementsManager>(); } }
    public static ActionSceneManager ActionScene { get { return GetManager<ActionSceneManager>(); } }
    public static AnimationManager Animation { get { return GetManager<AnimationManager>(); } }
    public static AudioManager Audio { get { return GetManager<AudioManager>(); } }
    /// <summary>
    /// Filed through the base-type walk in RegisterManager, so a subclass of BaseSceneManager
    /// present in the scene is returned here.
    /// </summary>
    public static BaseSceneManager Scene { get { return GetManager<BaseSceneManager>(); } }
	public static CameraManager Camera { get { return GetManager<CameraManager>(); } }
    public static CanvasManager Canvas { get { return GetManager<CanvasManager>(); } }
    public static DeathManager Death { get { return GetManager<DeathManager>(); } }
    public static DebuffManager Debuff { get { return GetManager<DebuffManager>(); } }
    public static DebugManager Debug { get { return GetManager<DebugManager>(); } }
    public static DebugState DebugState { get { return GetManager<DebugState>(); } }
    public static EffectsManager Effects { get { return GetManager<EffectsManager>(); } }
	public static EnemyManager Enemy { get { return GetManager<EnemyManager>(); } }
	public static EnemySpawnManager EnemySpawn { get { return GetManager<EnemySpawnManager>(); } }
    public static EntityManager Entity { get { return GetManager<EntityManager>(); } }
    public static EventManager Event { get { return GetManager<EventManager>(); } }
    public static FluidManager Fluid { get { return GetManager<FluidManager>(); } }
    public static GameFlowManager GameFlow { get { return GetManager<GameFlowManager>(); } }
    public static GameState GameState { get { return GetManager<GameState>(); } }
    public static HapticsManager Haptics { get { return GetManager<HapticsManager>(); } }
    public static HazardManager Hazard { get { return GetManager<HazardManager>(); } }
    public static HintsManager Hints { get { return GetManager<HintsManager>(); } }
    public static LayerManager Layer { get { return GetManager<LayerManager>(); } }
    public static MapSceneManager MapScene { get { return GetManager<MapSceneManager>(); } }
    public static MapState MapState { get { return GetManager<MapState>(); } }
    public static ModuleManager Module { get { return GetManager<ModuleManager>(); } }
    public static ModuleMenuManager ModuleMenu { get { return GetManager<ModuleMenuManager>(); } }
    public static MusicManager Music { get { return GetManager<MusicManager>(); } }
    public static ObjectiveManager Objective { get { return GetManager<ObjectiveManager>(); } }
    public static PauseManager Pause { get { return GetManager<PauseManager>(); } }
    public static PickupManager Pickup { get { return GetManager<PickupManager>(); } }
    public static PhysicsManager Physics { get { return GetManager<PhysicsManager>(); } }
    public static PlanetaryResistanceManager PlanetaryResistance { get { return GetManager<PlanetaryResistanceManager>(); } }
    public static PlayerInfoManager PlayerInfo { get { return GetManager<PlayerInfoManager>(); } }
    public static PlayerInputManager Input { get { return GetManager<PlayerInputManager>(); } }
    public static PlayersManager Players { get { return GetManager<PlayersManager>(); } }
    public static PoolManager Pool { get { return GetManager<PoolManager>(); } }
    public static ProjectileManager Projectile { get { return GetManager<ProjectileManager>(); } }
    public static PreferencesManager Preferences { get { return GetManager<PreferencesManager>(); } }
    public static SaveManager Save { get { return GetManager<SaveManager>(); } }
    public static SceneComponentsManager SceneComponents { get { return GetManager<SceneComponentsManager>(); } }
    public static ScreenManager Screen { get { return GetManager<ScreenManager>(); } }
    public static SkyManager Sky { get { return GetManager<SkyManager>(); } }
    public static SpawnManager Spawn { get { return GetManager<SpawnManager>(); } }
    public static StageInfoManager StageInfo { get { return GetManager<StageInfoManager>(); } }
    public static StageSceneManager StageScene { get { return GetManager<StageSceneManager>(); } }
    public static SteamManager Steam { get { return GetManager<SteamManager>(); } }
    public static StructureManager Structure { get { return GetManager<StructureManager>(); } }
    public static TargetManager Target { get { return GetManager<TargetManager>(); } }
    public static TerrainManager Terrain { get { return GetManager<TerrainManager>(); } }
    /// <summary>
    /// Inside this class, Time, Camera, Input, Physics, Screen and Debug refer to these properties,
    /// not to the UnityEngine types of the same names.
    /// </summary>
    public static TimeManager Time { get { return GetManager<TimeManager>(); } }
    public static TutorialManager Tutorial { get { return GetManager<TutorialManager>(); } }
    public static UnlocksManager Unlocks { get { return GetManager<UnlocksManager>(); } }
    public static UIManager UI { get { return GetManager<UIManager>(); } }
    public static VictoryManager Victory { get { return GetManager<VictoryManager>(); } }
    public static WorldCanvas WorldCanvas { get { return GetManager<WorldCanvas>(); } }
    public static WorldManager World { get { return GetManager<WorldManager>(); } }

    public static T GetManager<T>(bool logErrorIfMissing = true) where T : BaseManager
    {
        var type = typeof(T);
        T manager = default(T);
        // Persistent managers win over scene managers of the same type; a type found in neither
        // gives default, which is null.
        if (PersistentManagers.ContainsKey(type))
        {
            manager = (T)PersistentManagers[type];
        }
        else if (NonPersistentManagers.ContainsKey(type))
        {
            manager = (T)NonPersistentManagers[type];
        }

        // We can get actually null instances if the MyDictionary trashes properly the stack.
        if (manager == null && logErrorIfMissing)
        {
            Log.Err(type + " missing from scene.");
        }

        return manager;
    }

    public static bool ShouldKeep(BasePersistentManager manager)
    {
        Type type = manager.GetType();
        // True when no instance of this exact type is registered yet, or when this is the
        // registered one; any other copy gets destroyed.
        return (!PersistentManagers.ContainsKey(type)) || (PersistentManagers[type] == manager);
    }

    private static void OnSceneUnloaded(UnityEngine.SceneManagement.Scene scene)
    {
        Log.Debug("Scene '" + scene.name + "' unloaded: setting managers as uninitialized.");
        // Only the state is reset; the managers themselves are gathered again on the next
        // EnsureInitialized.
        _initState = InitStateEnum.Uninitialized;
    }

    private static void AddManager(BaseManager manager)
    {
        var persistentManager = manager as BasePersistentManager;
        if (persistentManager != null)
        {
            AddPersistentManager(persistentManager);
        }
        else
        {
            RegisterManager(NonPersistentManagers, manager.GetType(), manager);
        }
    }

    private static void AddPersistentManager(BasePersistentManager manager)
    {
        // Destroy old persistent managers
        if (!ShouldKeep(manager))
        {
            // Destroy on the component removes only this manager script, not its GameObject.
            UnityEngine.Object.Destroy(manager);
            return;
        }

        // Add newly created persistent managers
        Type type = manager.GetType();
        if (!PersistentManagers.ContainsKey(type))
        {
            RegisterManager(PersistentManagers, type, manager);

            // Moved to the scene root first, since Unity applies DontDestroyOnLoad to root
            // GameObjects.
            manager.transform.SetParent(null, false);
            UnityEngine.Object.DontDestroyOnLoad(manager); // Already null in torn down scene
        }
    }

    private static void RegisterManager(Dictionary<Type, BaseManager> dict, Type type, BaseManager manager)
    {
        // The first manager filed under a type keeps that key; later ones are ignored for it but
        // may still claim their own types.
        if (!dict.ContainsKey(type))
        {
            dict.Add(type, manager);
        }

        // Recurses up the hierarchy and stops below BaseManager: a class C deriving from B, which
        // derives from BaseManager, is filed under C and B.
        if (type.BaseType != typeof(BaseManager))
        {
            RegisterManager(dict, type.BaseType, manager);
        }
    }
}
