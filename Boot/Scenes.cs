// The start's scenes: no scene files exist, so each scene that the game loads is a builder registered
// under its name. A builder makes the objects that the game's code expects there: the scene manager,
// the managers that Managers.EnsureInitialized finds, and the persistent managers (kept across loads
// by the game itself), with their inspector references as blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public const string LoadingScreen = "Loading Screen";

    private static readonly Type[] PersistentManagers =
    {
        typeof(DebugState), typeof(GameState), typeof(MapState), typeof(SaveManager),
        typeof(PreferencesManager), typeof(MusicManager), typeof(SteamManager),
    };

    private static readonly Type[] CommonManagers =
    {
        typeof(AchievementsManager), typeof(AnimationManager), typeof(AudioManager), typeof(CameraManager),
        typeof(CanvasManager), typeof(DebugManager), typeof(EffectsManager), typeof(EventManager),
        typeof(GameFlowManager), typeof(HapticsManager), typeof(LayerManager), typeof(ModuleManager),
        typeof(PhysicsManager), typeof(PlayerInputManager), typeof(PlayersManager),
        typeof(PoolManager), typeof(ScreenManager), typeof(TimeManager), typeof(TutorialManager),
        typeof(UIManager), typeof(UnlocksManager), typeof(SpawnManager), typeof(HazardManager), typeof(PlanetaryResistanceManager),
        typeof(WorldCanvas), typeof(WorldManager), typeof(StageInfoManager), typeof(PlayerInfoManager), typeof(FluidManager),
    };

    // The game's scenes hold every manager of the game but the scene managers, the persistent ones and
    // the scene-specific players managers.
    private static readonly Type[] GameManagers = typeof(BaseManager).Assembly.GetTypes()
        .Where(t => !t.IsAbstract && typeof(BaseManager).IsAssignableFrom(t) && !typeof(BasePersistentManager).IsAssignableFrom(t)
            && !typeof(BaseSceneManager).IsAssignableFrom(t) && t.BaseType != typeof(PlayersManager))
        .OrderBy(t => t.Name).ToArray();

    // The player prefab of a scene, by its scene manager: the spaceship's players are SpaceshipPlayers
    // (SpaceshipSceneManager.DeployCoroutine deploys them; SpaceshipPlayer.Initialize casts the scene manager),
    // one for every calsatia (it keeps BasePlayer.GetPrefabCalsatiaType, Unknown, PlayersManager.GetPlayerPrefab's fallback).
    private static readonly Dictionary<Type, Type> ScenePlayers = new Dictionary<Type, Type>
    {
        { typeof(SpaceshipSceneManager), typeof(SpaceshipPlayer) },
        { typeof(MapSceneManager), typeof(MapPlayer) },
        // The install stages' players stand at a service station: the one player type that shows
        // only its health (ServiceStationPlayer.GetUiType), as the heart install needs (HeartInstallUI).
        { typeof(ModuleInstallSceneManager), typeof(ServiceStationPlayer) },
        { typeof(HeartInstallSceneManager), typeof(ServiceStationPlayer) },
        // The credits after a run's end create the run's players too (PlayersManager.Spawn; every scene has
        // a players manager, BaseSceneManager.Initialize): standing still.
        { typeof(CreditsSceneManager), typeof(ServiceStationPlayer) },
    };

    public static void Register()
    {
        SceneManager.RegisterScene(0, LoadingScreen, BuildLoadingScreen);
        SceneManager.RegisterScene(GameFlowManager.SceneName_MainMenu, () => BuildManagedScene(GameFlowManager.SceneName_MainMenu, typeof(MainMenuManager), CommonManagers));
        Register(GameFlowManager.SceneName_Spaceship, typeof(SpaceshipSceneManager), typeof(SpaceshipPlayersManager));
        // The map generator only generates and hands on to the map, in its first frame: it holds no players.
        Register(GameFlowManager.SceneName_MapGenerator, typeof(MapGeneratorSceneManager), typeof(NoPlayersManager));
        Register(GameFlowManager.SceneName_Map, typeof(MapSceneManager), typeof(MapPlayersManager));
        Register(GameFlowManager.SceneName_Credits, typeof(CreditsSceneManager));
        foreach (StageTypeEnum stage in Enum.GetValues(typeof(StageTypeEnum)))
        {
            // The action stages, and the stages where a module or a heart is installed.
            Type stageSceneManager = stage.IsEnemy() ? typeof(ActionSceneManager)
                : stage == StageTypeEnum.HeartInstall ? typeof(HeartInstallSceneManager)
                : stage == StageTypeEnum.ActiveModule || stage == StageTypeEnum.PassiveModule ? typeof(ModuleInstallSceneManager)
                : null;
            if (stageSceneManager != null)
            {
                Register(StageSceneName(stage), stageSceneManager);
            }
        }
    }

    // Stands for "no players manager" among a scene's own managers.
    private abstract class NoPlayersManager : PlayersManager
    {
    }

    /// <summary>A game scene: its scene manager, its own managers in place of the ones they derive from, and the others.</summary>
    private static void Register(string name, Type sceneManager, params Type[] ownManagers)
    {
        Type[] managers = GameManagers.Where(t => !ownManagers.Any(own => own.IsSubclassOf(t))).Concat(ownManagers.Where(t => !t.IsAbstract)).ToArray();
        SceneManager.RegisterScene(name, () => BuildManagedScene(name, sceneManager, managers));
    }

    private static void BuildLoadingScreen()
    {
        var go = new GameObject("Loading Screen", typeof(RectTransform));
        Placeholders.Add<LoadingScreenSceneManager>(go);
    }

    /// <summary>A scene with its scene manager, the managers and the persistent managers.</summary>
    public static void BuildManagedScene(string name, Type sceneManager, Type[] managers)
    {
        Scene scene = Placeholders.Add<Scene>(new GameObject("Scene", typeof(RectTransform)));
        scene.sceneName = name;
        // The stage backgrounds are picked for the current stage and world (SceneComponentScorer): only
        // the stages have them.
        scene.enableBackgroundManager = typeof(StageSceneManager).IsAssignableFrom(sceneManager);
        var root = new GameObject("Managers", typeof(RectTransform));
        foreach (Type type in PersistentManagers)
        {
            Setup(Placeholders.Add(new GameObject(type.Name, typeof(RectTransform)), type));
        }
        Child(root, sceneManager);
        foreach (Type type in managers)
        {
            Child(root, type);
        }
        if (typeof(GameSceneManager).IsAssignableFrom(sceneManager))
        {
            // The game's camera follows the players (MapPlayersManager.Spawn jumps to them).
            Placeholders.Add<CameraTracking_Players>(root.GetComponentInChildren<CameraManager>().gameObject);
        }
        if (ScenePlayers.TryGetValue(sceneManager, out Type player))
        {
            BasePlayer prefab = (BasePlayer)Placeholders.Prefab(player, player.FullName);
            root.GetComponentInChildren<PlayersManager>().playerPrefabs = new[] { prefab };
            if (prefab is SpaceshipPlayer && prefab.GetComponent<Animator>().runtimeAnimatorController == null)
            {
                // An idle entry state, and the blank "Calsatia Deploy" clip that SpaceshipPlayer.DeployFromShip triggers,
                // whose event calls SetReadyToLeave (the method's only caller is that animation).
                prefab.GetComponent<Animator>().runtimeAnimatorController = EventAtEnd("Calsatia Deploy", nameof(SpaceshipPlayer.SetReadyToLeave),
                    new AnimationClip { name = "Idle", isLooping = true });
            }
        }
        StageScenes.Build(sceneManager, root, scene);
        SceneTools.AddToScene(gameScene: managers != CommonManagers);
    }

    /// <summary>
    /// An animator controller whose states are the clips given (the first the entry state), then a blank clip of
    /// the name given, whose one event, at its end, calls the method named.
    /// </summary>
    public static RuntimeAnimatorController EventAtEnd(string clipName, string functionName, params AnimationClip[] before)
    {
        var clip = new AnimationClip { name = clipName };
        clip.AddEvent(new AnimationEvent { time = clip.length, functionName = functionName });
        return new RuntimeAnimatorController { animationClips = before.Append(clip).ToArray() };
    }

    private static Component Child(GameObject root, Type type)
    {
        var go = new GameObject(type.Name, typeof(RectTransform));
        go.transform.SetParent(root.transform, false);
        if (type == typeof(CanvasManager))
        {
            // One canvas a UI layer, found by the canvas manager among its children.
            foreach (UILayerEnum layer in Enum.GetValues(typeof(UILayerEnum)))
            {
                var canvas = new GameObject(layer + " Canvas", typeof(RectTransform));
                canvas.transform.SetParent(go.transform, false);
                Placeholders.Add<LayerCanvas>(canvas).layer = layer;
            }
        }
        return Setup(Placeholders.Add(go, type));
    }

    /// <summary>The scene data that a manager's code can't run without.</summary>
    private static Component Setup(Component component)
    {
        StageScenes.Setup(component);
        // The map's level-design values, and each stage's (with the scene that GameFlowManager.ToNextScene(StageInfo) loads for it).
        MapScenes.Setup(component);
        AfterStageScenes.Setup(component);
        if (component is PixelPerfectCameraManager pixelPerfect)
        {
            // The camera's reference resolution is the native one that CameraManager.CalculateMultipliers fits.
            var camera = pixelPerfect.mainCamera.GetComponent<UnityEngine.U2D.PixelPerfectCamera>();
            camera.refResolutionX = (int)SpaceConstants.NativeResolution.x;
            camera.refResolutionY = (int)SpaceConstants.NativeResolution.y;
        }
        return component;
    }

    /// <summary>The scene of a stage: the spaceship's and the credits' own, else one named after the stage.</summary>
    public static string StageSceneName(StageTypeEnum stage)
    {
        switch (stage)
        {
            case StageTypeEnum.Spaceship:
            case StageTypeEnum.ExitSpaceship:
                return GameFlowManager.SceneName_Spaceship;
            case StageTypeEnum.Credits:
            case StageTypeEnum.CreditsFromMap:
            case StageTypeEnum.CreditsFromCodex:
                return GameFlowManager.SceneName_Credits;
            default:
                return stage.ToString();
        }
    }
}
