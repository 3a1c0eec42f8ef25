// The start's level-design values for the map: what the "Map Generator" scene file and the stage and
// world prefabs would hold, in their plainest working form. The code's comments give the map's height
// (11) and the party's column (9); free tiles start at column 13, so the width leaves room past it.
// The rest is the smallest that gives a map with stages: one path generator a path type, the stages'
// spawn rules and categories, and a few stages a map.
using System;
using System.Linq;
using UnityEngine;

public static class MapScenes
{
    private static readonly MapNavEnum[] Ground = { MapNavEnum.Default, MapNavEnum.EasyTerrain, MapNavEnum.HardTerrain, MapNavEnum.Road };

    public static void Setup(Component component)
    {
        switch (component)
        {
            case MapGeneratorSceneManager generator:
                generator.mapWidth = 20;
                generator.mapHeight = 11;
                generator.tilesPerSeed = 20;
                generator.pathGenerators = Enum.GetValues(typeof(MapPathEnum)).Cast<MapPathEnum>().Select(PathGenerator).ToArray();
                generator.stageGenerators = new[] { new MapStageGenerator { stage = StageTypeEnum.City, mapAmount = 1 } };
                generator.stageCategoryGenerators = new[]
                {
                    new MapStageCategoryGenerator { category = StageCategoryEnum.Map, mapAmount = 3 },
                    new MapStageCategoryGenerator { category = StageCategoryEnum.FreeModule, mapAmount = 1 },
                };
                generator.reinforcements = new[]
                {
                    new MapGeneratorSceneManager.MapReinforcements { world = 3, unit = StageTypeEnum.KnightRobotPrototypeBoss },
                    new MapGeneratorSceneManager.MapReinforcements { world = 6, unit = StageTypeEnum.KnightRobotBoss },
                };
                break;
            case WorldManager worlds:
                foreach (WorldTypeInfo world in worlds.worldTypes)
                {
                    bool lava = world.worldType == WorldType.Lava;
                    world.terrainTypes = new[] { TerrainEnum.Desert, TerrainEnum.Desert, lava ? TerrainEnum.Lava : TerrainEnum.Water };
                    world.pathTypes = new[] { MapPathEnum.Road, lava ? MapPathEnum.LavaRiver : MapPathEnum.River };
                }
                break;
            case MapPlayersManager players:
                // The map's players arrive in a map capsule (MapPlayer.SpawnViaCapsule).
                players.capsulePrefab = (PoolObject)Placeholders.Prefab(typeof(MapDeliveryCapsule), "MapPlayersManager.capsulePrefab");
                // Its landing clip, whose event at the end delivers the player (MapDeliveryCapsule.Delivery's only caller).
                if (players.capsulePrefab.GetComponent<Animator>() == null)
                {
                    players.capsulePrefab.gameObject.AddComponent<Animator>().runtimeAnimatorController =
                        Scenes.EventAtEnd("Landing", nameof(MapDeliveryCapsule.Delivery));
                }
                break;
            case PlanetaryResistanceManager resistance:
                // A planet event a kind, at a share of the resistance bar: the module dropped from orbit (active or
                // passive, whichever the map gifts) at three quarters, the heart at half, and once the bar is empty
                // the shield's collapse, then the exit ship (or the next reinforcement).
                resistance.eventDefinitions = new[]
                {
                    Event(PlanetEventEnum.ActiveModule, 0.75f), Event(PlanetEventEnum.PassiveModule, 0.75f),
                    Event(PlanetEventEnum.Heart, 0.5f), Event(PlanetEventEnum.ShieldCollapse, 0f), Event(PlanetEventEnum.Exit, 0f),
                };
                break;
            case ModuleMenuManager moduleMenus:
                // A player's module menu: a row a form's active slots (and the redirect after them), then a row its
                // passive slots, for the two forms, in the order ModuleMenu_Player.GetAreaDefinition reads them.
                var slots = new ModulesState(FormType.Humanoid);
                int active = slots.activeModules.Length, passive = slots.passiveModules.Length;
                var player = ScriptableObject.CreateInstance<MenuDefinition>();
                player.totalSize = new Vector2i(Math.Max(active + 1, passive), 4);
                player.areas = Enumerable.Range(0, 4).Select(row => new MenuArea
                {
                    name = (row % 2 == 0 ? "Active " : "Passive ") + row / 2,
                    position = new Vector2i(0, row),
                    size = new Vector2i(row % 2 == 0 ? active : passive, 1),
                }).ToArray();
                moduleMenus.playerMenuPrefabVertical.definition = player;
                moduleMenus.playerMenuPrefabHorizontal.definition = player;
                // The storage menu: its slots in rows of four, then the navigation column's suspend and exit (ModuleMenu_Storage),
                // every cell an option (a cursor entering it from the player's or the shop's menu measures each option of its edge).
                int storage = new OngoingRun().moduleStorage.Length;
                var storageMenu = ScriptableObject.CreateInstance<MenuDefinition>();
                storageMenu.totalSize = new Vector2i(5, storage / 4);
                storageMenu.areas = new[]
                {
                    new MenuArea { name = "Storage", position = Vector2i.zero, size = new Vector2i(4, storage / 4) },
                    new MenuArea { name = "Navigation", position = new Vector2i(4, 0), size = new Vector2i(1, 2) },
                };
                moduleMenus.moduleMenuStoragePrefab.definition = storageMenu;
                break;
            case StageInfoManager stageInfos:
                stageInfos.stages = Enum.GetValues(typeof(StageTypeEnum)).Cast<StageTypeEnum>()
                    .Where(type => type != StageTypeEnum.Undefined).Select(Stage).ToArray();
                break;
        }
    }

    private static MapPathGenerator PathGenerator(MapPathEnum type)
    {
        // Rivers don't lay their tiles on the water or lava they cross.
        TerrainEnum[] ignore = type == MapPathEnum.River ? new[] { TerrainEnum.Water }
            : type == MapPathEnum.LavaRiver ? new[] { TerrainEnum.Lava } : new TerrainEnum[0];
        return new MapPathGenerator { pathType = type, pathCount = 1, turnChance = 0.2f, ignoreTerrains = ignore };
    }

    /// <summary>A stage's prefab: its info class, category and spawn rule, and how it moves on the map.</summary>
    private static StageInfo Stage(StageTypeEnum type)
    {
        StageInfo stage;
        switch (type)
        {
            case StageTypeEnum.TruckConvoy:
                stage = Moving<MovingStageInfo>(type, StageInfo.SpawnMode.Road, new[] { MapNavEnum.Road }, patrol: true);
                break;
            case StageTypeEnum.TankSquad:
            case StageTypeEnum.Supertank:
                stage = type == StageTypeEnum.TankSquad ? Moving<SquadStageInfo>(type, StageInfo.SpawnMode.AnyGround, Ground, chase: true)
                    : Moving<MovingStageInfo>(type, StageInfo.SpawnMode.AnyGround, Ground, chase: true);
                break;
            case StageTypeEnum.BomberSquad:
                stage = Moving<SquadStageInfo>(type, StageInfo.SpawnMode.Any, (MapNavEnum[])Enum.GetValues(typeof(MapNavEnum)), chase: true);
                break;
            case StageTypeEnum.Battleship:
                stage = Moving<MovingStageInfo>(type, StageInfo.SpawnMode.Water, new[] { MapNavEnum.Water }, chase: true);
                break;
            case StageTypeEnum.City:
            case StageTypeEnum.ShieldGenerator:
            case StageTypeEnum.KnightRobotPrototypeBoss:
            case StageTypeEnum.KnightRobotBoss:
                stage = Info<ActionStageInfo>(type, type == StageTypeEnum.City ? StageInfo.SpawnMode.City : StageInfo.SpawnMode.AnyGround);
                break;
            default:
                stage = Info<NonActionStageInfo>(type, StageInfo.SpawnMode.EasyGround);
                break;
        }
        stage.category = type.IsEnemy() ? (type.ToString().EndsWith("Boss") ? StageCategoryEnum.Boss : StageCategoryEnum.Map)
            : type == StageTypeEnum.ActiveModule || type == StageTypeEnum.PassiveModule ? StageCategoryEnum.FreeModule
            : type == StageTypeEnum.HeartInstall ? StageCategoryEnum.ExtraHeart
            : type == StageTypeEnum.ExitSpaceship ? StageCategoryEnum.Spaceship : StageCategoryEnum.None;
        if (stage is ActionStageInfo action)
        {
            // Ten points a stage: the bar's thresholds fall between stages (a point is a traveler to the bar).
            action.resistancePoints = 10;
            action.shieldRetreat = 1;
        }
        return stage;
    }

    private static PlanetEventDefinition Event(PlanetEventEnum type, float percentage)
    {
        var definition = new PlanetEventDefinition { type = type, resistancePercentage = percentage };
        Placeholders.Fill(definition, 0, new System.Collections.Generic.HashSet<Type>());
        return definition;
    }

    private static T Info<T>(StageTypeEnum type, StageInfo.SpawnMode spawnMode) where T : StageInfo
    {
        var stage = (T)Placeholders.Prefab(typeof(T), "StageInfo." + type);
        stage.type = type;
        stage.spawnMode = spawnMode;
        stage.scene.sceneName = Scenes.StageSceneName(type);
        return stage;
    }

    private static T Moving<T>(StageTypeEnum type, StageInfo.SpawnMode spawnMode, MapNavEnum[] navigation, bool patrol = false, bool chase = false) where T : MovingStageInfo
    {
        T stage = Info<T>(type, spawnMode);
        stage.navigation = navigation.Select(nav => new MapNavCost { type = nav, cost = 1 }).ToArray();
        stage.patrolCities = patrol;
        stage.chasePlayer = chase;
        return stage;
    }
}
