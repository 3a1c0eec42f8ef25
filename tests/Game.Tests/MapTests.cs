using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MapTests
{
    [Fact]
    public void GenerationGivesAMapOfTheSetSizeWithEachStageOnAFreeTileOfItsTerrainAndThePartyInColumnNine()
    {
        GameStart.ToMap();
        MapState map = Managers.MapState;

        Assert.Equal(20, map.mapWidth);
        Assert.Equal(11, map.mapHeight);
        Assert.Equal(new Vector2i(9, 5), map.playerPosition);
        Assert.Equal(5, map.stages.Count);
        foreach (MapStage stage in map.stages)
        {
            // Stages take free tiles from column 13 on, one a tile, on a terrain or feature they can spawn in.
            Assert.InRange(stage.position.x, 13, map.mapWidth - 2);
            Assert.Single(map.stages, other => other.position == stage.position);
            Assert.True(Managers.StageInfo.GetStage(stage.type).CanSpawnIn(map.GetTile(stage.position).terrain)
                || map.GetTile(stage.position).features.Any(Managers.StageInfo.GetStage(stage.type).CanSpawnIn));
        }
    }

    [Fact]
    public void AMovePressMovesThePartyAndEndsATurnInWhichEnemyStagesStep()
    {
        GameStart.ToMap();
        MapState map = Managers.MapState;
        var before = map.stages.Select(stage => stage.position).ToArray();

        GameStart.Press(90, "Right");
        Assert.Equal(new Vector2i(10, 5), map.playerPosition);
        Assert.Equal(1, map.elapsedTurns);
        float difficulty = Managers.GameFlow.GetDifficulty();
        GameStart.Press(90, "Right", "Right");
        Assert.Equal(new Vector2i(12, 5), map.playerPosition);
        Assert.Equal(3, map.elapsedTurns);
        // The turns raise the difficulty, up to their cap.
        Assert.True(Managers.GameFlow.GetDifficulty() > difficulty);
        // A supertank chases the party once it is seen.
        GameStart.Press(90, "Up");
        Assert.Contains(map.stages, stage => stage.position != before[map.stages.IndexOf(stage)]);
    }

    [Fact]
    public void ThePartyOnAStageEntersItAndItsSceneLoads()
    {
        GameStart.ToMap();
        MapState map = Managers.MapState;
        Vector2i city = map.stages.First(stage => stage.type == StageTypeEnum.City).position;

        // Towards the city, a press a tile, until a stage is entered (by its prompt, or by one that enters itself).
        for (int i = 0; i < 20 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Map"; i++)
        {
            Vector2i at = map.playerPosition;
            GameStart.Press(90, at.x < city.x ? "Right" : at.y < city.y ? "Up" : at.y > city.y ? "Down" : "Accept");
        }
        EngineLoop.RunFrames(120);

        Assert.NotEqual(StageTypeEnum.Undefined, Managers.GameState.currentStageType);
        Assert.Equal(Scenes.StageSceneName(Managers.GameState.currentStageType), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(map.currentStage.type, Managers.GameState.currentStageType);
    }

    [Fact]
    public void ThePauseMenusMainMenuConfirmedAbandonsTheRunToTheMainMenu()
    {
        GameStart.ToMap();

        // Resume, Modules, Show controls, Reassign controllers, Options, Library, then Main menu; Yes.
        GameStart.Press(30, "Menu", "Down", "Down", "Down", "Down", "Down", "Down", "Accept", "Up", "Accept");
        EngineLoop.RunUntil(() => Object.FindObjectOfType<MainMenu>() is MainMenu menu && menu.CanMove(), 600);

        Assert.Equal("Main Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AWonStageExplodesOnTheReturnDepletesTheResistanceAndItsThresholdDropsAModuleOnTheMap()
    {
        GameStart.ToMap();
        MapState map = Managers.MapState;
        MapStage city = map.stages.First(stage => stage.type == StageTypeEnum.City);
        for (int i = 0; i < 20 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Map"; i++)
        {
            Vector2i at = map.playerPosition;
            GameStart.Press(90, at.x < city.position.x ? "Right" : at.y < city.position.y ? "Up" : at.y > city.position.y ? "Down" : "Accept");
        }
        MapStage won = map.currentStage;
        int resistance = map.currentResistancePoints, stages = map.stages.Count;
        EngineLoop.RunUntil(() => Managers.Scene is StageSceneManager, 300);

        // What the victory sequence ends with.
        Managers.Scene.OnSceneEnded(false);
        EngineLoop.RunUntil(() => Managers.Scene is MapSceneManager, 600);
        // The return's tutorials pause it until closed.
        for (int i = 0; i < 10 && map.currentStage != null; i++)
        {
            GameStart.Press(240, "Accept");
        }

        Assert.Equal(StageStateEnum.Destroyed, won.state);
        Assert.Equal(resistance - 10, map.currentResistancePoints);
        Assert.Equal(stages + 1, map.stages.Count);
        Assert.True(map.stages.Last().type == StageTypeEnum.ActiveModule || map.stages.Last().type == StageTypeEnum.PassiveModule);
    }

    [Fact]
    public void WhenTheResistanceIsDepletedTheExitShipTakesThePartyToTheNextTiersSpaceship()
    {
        GameStart.ToMap();
        GameStart.ConquerWorld();

        Assert.Equal("Spaceship", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(2, Managers.GameState.WorldTierReached);
    }

    [Fact]
    public void AReachedWorldsShortcutIsBoughtInUnlocksWithCores()
    {
        string dataPath = GameStart.ToMap();
        GameStart.ConquerWorld();

        // The program started again on that save, with the cores that ten kills would bring.
        GameStart.ToMainMenu(dataPath);
        Managers.Save.Cores = 10;
        // Unlocks; past the three modules and the colour to the tier-2 shortcut; bought (yes by default).
        GameStart.Press(30, "Down", "Accept", "Down", "Down", "Down", "Down", "Accept", "Accept");

        Assert.Equal(2, Managers.Save.GetLastWorldShortcut());
        Assert.Equal(0, Managers.Save.Cores);
    }
}
