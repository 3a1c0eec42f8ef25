using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// What follows a stage, driven as the map and the stages hand on (a run started from the main menu,
/// then the calls they make): the next world's spaceship, the install stages and the run's end.
/// </summary>
[Collection("Engine")]
public class AfterStageTests
{
    private GameStart.ExceptionLog _exceptions;

    /// <summary>Starts a run from the main menu to its map, then records the exceptions that the game logs.</summary>
    private void StartRun()
    {
        GameStart.ToMap();
        Assert.Equal(GameFlowManager.SceneName_Map, SceneManager.GetActiveScene().name);
        _exceptions = new GameStart.ExceptionLog();
    }

    /// <summary>The world conquered, its exit ship boarded, then the tier-2 spaceship's tutorials closed.</summary>
    private void ConquerWorld()
    {
        GameStart.ConquerWorld();
        EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == GameFlowManager.SceneName_Spaceship && Managers.Tutorial.IsTutorialOpen(), 600);
        CloseTutorials();
    }

    private void CloseTutorials()
    {
        for (int i = 0; i < 5 && Managers.Tutorial.IsTutorialOpen(); i++)
        {
            Press("Accept");
        }
    }

    private void Press(params string[] presses)
    {
        GameStart.Press(30, presses);
    }

    private void AssertNoExceptions()
    {
        _exceptions.AssertNone();
    }

    [Fact]
    public void TheNextWorldsSpaceshipRepairsBuysSellsAndLeavesByThePlanetChosen()
    {
        StartRun();
        ConquerWorld();
        var scene = (SpaceshipSceneManager)Managers.Scene;
        Assert.Equal(SpaceshipSceneManager.Mode.ModuleShop, scene.GetMode());
        Assert.True(Managers.Save.IsWorldSeen(2));
        ModuleEnum[] stock = Managers.GameState.ShopBuyModules.Select(slot => slot.GetModule()).ToArray();
        // The scrap that the stages would have brought.
        Managers.GameState.Scrap = 300;
        // And a heart lost.
        PlayerState player = Managers.GameState.PlayerStates[0];
        player.SetHealth(player.GetMaxHealth() - 40);

        // From the player's menu to the storage, up to the shop: Repair gives the heart back for its cost.
        Press("Left", "Up", "Accept");
        Assert.Equal(player.GetMaxHealth(), player.health);
        int scrap = 300 - Managers.GameFlow.GetRepairCost();
        Assert.Equal(scrap, Managers.GameState.Scrap);

        // The first module bought; on past Sell to the player's menu, where it goes into the first slot.
        Press("Right", "Accept", "Accept");
        int price = Managers.Module.GetBuyPrice(stock[0]);
        Assert.Equal(scrap - price, Managers.GameState.Scrap);
        Press("Right", "Right", "Right", "Right", "Accept");
        Assert.Equal(stock[0], player.GetCalsatiaFormModules(0).activeModules[0].GetModule());

        // The second module bought and sold at half its price.
        Press("Left", "Up", "Right", "Right", "Accept", "Accept", "Right", "Right", "Accept", "Accept");
        Assert.Equal(scrap - price - Managers.Module.GetBuyPrice(stock[1]) + Managers.Module.GetSellPrice(stock[1]), Managers.GameState.Scrap);
        Assert.True(Managers.ModuleMenu.GetModuleCursor(0).GetModuleSlot().IsEmpty());

        // Proceed (the storage's navigation, second) opens the planet select; a planet of tier 2 chosen.
        Press("Right", "Left", "Down", "Accept");
        Assert.Equal(SpaceshipSceneManager.Mode.PlanetSelect, scene.GetMode());
        var planets = Object.FindObjectOfType<NextPlanetMenu>();
        // The highlighted planet's description: the world's hazards.
        Assert.Contains(DisplayTexts.Texts(), text => text.StartsWith(HazardStrings.Hazards));
        EngineLoop.RunFrames(30);
        Press("Accept");
        Assert.Equal(SpaceshipSceneManager.Mode.Deploy, scene.GetMode());
        Assert.False(planets.isActiveAndEnabled);
        Assert.Equal(2, Managers.GameState.GetCurrentWorld().tier);
        AssertNoExceptions();
    }

    [Fact]
    public void SuspendInTheSpaceshipThenContinueGivesBackTheSameRun()
    {
        StartRun();
        ConquerWorld();
        OngoingRun run = Managers.GameState.CurrentRun;
        World world = Managers.GameState.GetCurrentWorld();
        ModuleEnum[] stock = Managers.GameState.ShopBuyModules.Select(slot => slot.GetModule()).ToArray();

        // Suspend: the storage's navigation, first.
        Press("Left", "Accept");
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<MainMenu>() is MainMenu menu && menu.CanMove(), 3000));
        Assert.NotSame(run, Managers.GameState.CurrentRun);
        Assert.Contains(MenuStrings.ContinueSuspend, DisplayTexts.Texts());

        Press("Accept");
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == GameFlowManager.SceneName_Spaceship, 600));
        EngineLoop.RunFrames(60);
        Assert.Equal(world.name, Managers.GameState.GetCurrentWorld().name);
        Assert.Equal(2, Managers.GameState.WorldTierReached);
        Assert.Equal(CalsatiaType.Medusa, Assert.Single(Managers.GameState.PlayerStates).calsatiaType);
        Assert.Equal(stock, Managers.GameState.ShopBuyModules.Select(slot => slot.GetModule()));
        Assert.Equal(SpaceshipSceneManager.Mode.ModuleShop, ((SpaceshipSceneManager)Managers.Scene).GetMode());
        Assert.False(Managers.Save.IsSuspendSaveAvailable());
        AssertNoExceptions();
    }

    [Fact]
    public void AModuleInstallStageInstallsTheChosenModuleThenProceedsToTheMap()
    {
        StartRun();
        // A stage on the party's tile, entered as the map enters it.
        Managers.GameFlow.ToNextMapStage(Managers.MapState.CreateMapStage(StageTypeEnum.ActiveModule, Managers.MapState.playerPosition));
        EngineLoop.RunUntil(() => Object.FindObjectOfType<FreeModuleSelectMenu>() is FreeModuleSelectMenu menu && menu.isActiveAndEnabled, 600);
        CloseTutorials();
        var choice = (FreeModuleSelectCommand)Object.FindObjectOfType<FreeModuleSelectMenu>().GetOption(0).GetCommand();
        ModuleEnum module = choice.GetModuleSlot().GetModule();

        Press("Accept");
        ModuleSlot slot = Managers.GameState.PlayerStates[0].GetCalsatiaFormModules(0).activeModules[0];
        Assert.True(EngineLoop.RunUntil(() => slot.GetModule() == module, 300));

        // Proceed, the storage's navigation, second.
        EngineLoop.RunFrames(30);
        Press("Left", "Down", "Accept");
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == GameFlowManager.SceneName_Map, 300));
        Assert.Equal(module, slot.GetModule());
        AssertNoExceptions();
    }

    [Fact]
    public void AHeartInstallStageGivesTheExtraHeartThenReturnsToTheMap()
    {
        StartRun();
        PlayerState player = Managers.GameState.PlayerStates[0];
        int hearts = player.GetMaxHearts();

        Managers.GameFlow.ToNextMapStage(Managers.MapState.CreateMapStage(StageTypeEnum.HeartInstall, Managers.MapState.playerPosition));
        EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == StageTypeEnum.HeartInstall.ToString(), 300);
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == GameFlowManager.SceneName_Map, 900));

        Assert.Equal(hearts + 1, player.GetMaxHearts());
        Assert.Equal(player.GetMaxHealth(), player.health);
        AssertNoExceptions();
    }

    [Fact]
    public void TheFinalVictorysCreditsRollShowTheRunsStatsAndEndInTheMainMenu()
    {
        StartRun();

        // The final boss's stage, entered as the map enters it; its victory condition fulfilled (VictoryManager.EndStage).
        Managers.GameFlow.ToNextMapStage(Managers.MapState.CreateMapStage(StageTypeEnum.KnightRobotBoss, Managers.MapState.playerPosition));
        EngineLoop.RunUntil(() => Managers.Scene is ActionSceneManager && Managers.Scene.GetPlayState() == PlayStateEnum.Playing, 1200);
        Object.FindObjectOfType<VictoryManager>().EndStage();
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<FinalStatsDisplay>() != null, 8000));
        // The game's victory is the calsatia's achievement, saved and pushed to Steam.
        Assert.True(Managers.Achievements.IsUnlocked(AchievementEnum.Medusa_FinishGame));
        Assert.True(Steamworks.SteamUserStats.GetAchievement(nameof(AchievementEnum.Medusa_FinishGame), out bool onSteam) && onSteam);
        Assert.Null(Object.FindObjectOfType<GameCredits>());
        Assert.Contains(UIStrings.TotalCollectedScrap, DisplayTexts.Texts());
        Assert.Contains(UIStrings.FinalTime, DisplayTexts.Texts());

        // One press shows all the stats, a second closes them.
        Press("Accept", "Accept");
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<MainMenu>() is MainMenu menu && menu.CanMove(), 3000));
        Assert.Equal(RunState.RunStateEnum.Succeeded, Managers.Save.RunHistory.Last().currentState);
        AssertNoExceptions();
    }
}
