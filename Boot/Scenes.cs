// The start's scenes: no scene files exist, so each scene that the game loads is a builder registered
// under its name. A builder makes the objects that the game's code expects there: the scene manager,
// the managers that Managers.EnsureInitialized finds, and the persistent managers (kept across loads
// by the game itself), with their inspector references as blank placeholders.
using System;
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
        typeof(PauseManager), typeof(PhysicsManager), typeof(PlayerInputManager), typeof(PlayersManager),
        typeof(PoolManager), typeof(ScreenManager), typeof(TimeManager), typeof(TutorialManager),
        typeof(UIManager), typeof(UnlocksManager), typeof(HazardManager), typeof(PlanetaryResistanceManager),
        typeof(WorldCanvas), typeof(StageInfoManager), typeof(PlayerInfoManager), typeof(FluidManager),
    };

    public static void Register()
    {
        SceneManager.RegisterScene(0, LoadingScreen, BuildLoadingScreen);
        SceneManager.RegisterScene(GameFlowManager.SceneName_MainMenu, () => BuildManagedScene(typeof(MainMenuManager)));
    }

    private static void BuildLoadingScreen()
    {
        var go = new GameObject("Loading Screen", typeof(RectTransform));
        Placeholders.Add<LoadingScreenSceneManager>(go);
    }

    /// <summary>A scene with its scene manager, the managers and the persistent managers.</summary>
    public static void BuildManagedScene(Type sceneManager, params Type[] sceneManagers)
    {
        var root = new GameObject("Managers", typeof(RectTransform));
        foreach (Type type in PersistentManagers)
        {
            Placeholders.Add(new GameObject(type.Name, typeof(RectTransform)), type);
        }
        foreach (Type type in CommonManagers)
        {
            Child(root, type);
        }
        foreach (Type type in sceneManagers)
        {
            Child(root, type);
        }
        Child(root, sceneManager);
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
        return Placeholders.Add(go, type);
    }
}
