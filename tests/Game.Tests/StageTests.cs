using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StageTests
{
    /// <summary>
    /// A new run on the map, the party moved east onto the supertank that chases it, which enters its
    /// stage; its intro over, the players delivered and the first-time tutorials (hazard, controls) closed.
    /// </summary>
    internal static ActionPlayer ToStage()
    {
        GameStart.ToMap();
        MapStage supertank = Managers.MapState.stages.First(stage => stage.type == StageTypeEnum.Supertank);
        for (int i = 0; i < 20 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Map"; i++)
        {
            GameStart.Press(90, Managers.MapState.playerPosition.x < supertank.position.x ? "Right" : "Left");
        }
        EngineLoop.RunUntil(() => Managers.Scene is ActionSceneManager, 300);
        return Delivered();
    }

    /// <summary>A stage's intro over, the players delivered and its first-time tutorials closed.</summary>
    private static ActionPlayer Delivered()
    {
        for (int i = 0; i < 100 && !(Time.timeScale == 1f && Managers.Scene.GetPlayState() == PlayStateEnum.Playing
            && Managers.Players.GetPlayers().FirstOrDefault() is ActionPlayer player && player.GetEntity().GetActiveForm().IsGrounded()); i++)
        {
            if (Time.timeScale == 0f)
            {
                GameStart.Press(30, "Accept");
            }
            EngineLoop.RunFrames(10);
        }
        return (ActionPlayer)Managers.Players.GetPlayers().Single();
    }

    /// <summary>
    /// A new run on the map, the party moved two tiles south and nine east, past the supertank, onto the city, and
    /// Accept at its prompt (its first-time tutorial closed first): the city's stage, its players delivered.
    /// </summary>
    private static void ToCity()
    {
        GameStart.ToMap();
        GameStart.Press(140, "Down", "Down", "Right", "Right", "Right", "Right", "Right", "Right", "Right", "Right", "Right");
        for (int i = 0; i < 10 && !(Managers.Scene is ActionSceneManager); i++)
        {
            GameStart.Press(120, "Accept");
        }
        Delivered();
    }

    /// <summary>Ranged presses, a second apart (the attack's blank clip lasts one), at the stage's objectives, each faced in turn, until the stage ends.</summary>
    private static void ShootUntilTheStageEnds()
    {
        for (int i = 0; i < 30 && Managers.Scene.GetPlayState() == PlayStateEnum.Playing; i++)
        {
            var player = (ActionPlayer)Managers.Players.GetPlayers().Single();
            bool right = Managers.Objective.GetObjectives().First().GetPosition().x > player.GetPosition().x;
            if (player.GetEntity().GetActiveForm().IsFacingRight() != right)
            {
                GameStart.Press(10, right ? "Right" : "Left");
            }
            GameStart.Press(60, "Ranged");
        }
    }

    /// <summary>Back on the map, its return's tutorials closed until the stage left is cleared.</summary>
    private static void BackOnTheMap()
    {
        EngineLoop.RunUntil(() => Managers.Scene is MapSceneManager, 1200);
        for (int i = 0; i < 10 && Managers.MapState.currentStage != null; i++)
        {
            GameStart.Press(240, "Accept");
        }
    }

    /// <summary>The city won by shots at its building; the convoy that patrols it meets the party there and enters its stage.</summary>
    private static void ToConvoy()
    {
        ToCity();
        ShootUntilTheStageEnds();
        EngineLoop.RunUntil(() => Managers.Scene is MapSceneManager, 1200);
        for (int i = 0; i < 10 && !(Managers.Scene is ActionSceneManager); i++)
        {
            GameStart.Press(240, "Accept");
        }
        Delivered();
    }

    [Fact]
    public void AStageStartsToPlayingWithTheRunsPlayerDeliveredOnTheGround()
    {
        ActionPlayer player = ToStage();

        Assert.Equal("Supertank", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(PlayStateEnum.Playing, Managers.Scene.GetPlayState());
        Assert.True(player.GetEntity().GetActiveForm().IsGrounded());
        Assert.Equal(0f, player.GetPosition().y, 2);
    }

    [Fact]
    public void AHorizontalHintPointsAtTheSideOfItsTargetThatItsArrowMeets()
    {
        Form form = ToStage().GetEntity().GetActiveForm();
        Bounds bounds = form.GetBounds();

        // An arrow pointing back stands ahead of its target, so it meets the target's forward edge.
        Assert.Equal(bounds.Right(), (Vector2)Managers.Hints.AddHint(HintType.Main, form, "Back", Direction.Back, Color.white).GetPointAtPosition());
        Assert.Equal(bounds.Left(), (Vector2)Managers.Hints.AddHint(HintType.Main, form, "Forward", Direction.Forward, Color.white).GetPointAtPosition());
    }

    [Fact]
    public void APressMovesThePlayerAndJumpLiftsIt()
    {
        ActionPlayer player = ToStage();
        Vector2 start = player.GetPosition();

        GameStart.Press(10, "Right");
        Vector2 moved = player.GetPosition();
        Keys.Press("Jump", true);
        EngineLoop.RunFrames(10);
        Keys.Press("Jump", false);

        Assert.True(moved.x > start.x);
        Assert.True(player.GetPosition().y > 1f);
        EngineLoop.RunFrames(120);
        Assert.True(player.GetEntity().GetActiveForm().IsGrounded());
    }

    [Fact]
    public void ARangedPressShootsABulletThatHurtsTheBossAhead()
    {
        ToStage();
        EnemyEntity boss = Object.FindObjectsOfType<EnemyEntity>().Single();
        int health = boss.GetHealth();

        GameStart.Press(60, "Ranged");

        Assert.True(boss.GetHealth() < health);
    }

    [Fact]
    public void WearingTheBossDownSpawnsASupportWaveWithinItsBudget()
    {
        ActionPlayer player = ToStage();
        EnemyEntity boss = Object.FindObjectsOfType<EnemyEntity>().Single();

        // A fifth of its health takes it below the first world's first support threshold (0.9).
        DamageUtils.Hurt(player.GetEntity(), boss, new ActualDamage(boss.GetMaxHealth() / 5, AttackRangeType.Melee), Vector2.right);
        EngineLoop.RunFrames(60);

        EnemyEntity[] wave = Object.FindObjectsOfType<EnemyEntity>().Where(e => e != boss).ToArray();
        Assert.NotEmpty(wave);
        Assert.True(wave.Sum(e => e.value) <= Managers.EnemySpawn.GetEnemyBudget(Managers.GameFlow.GetDifficulty(), false));
    }

    [Fact]
    public void TheStagesHazardsAreChosenFromTheWorldsAndMarkedEncounteredInTheSave()
    {
        ToStage();

        Assert.Equal(HazardEnum.Fog, Managers.Hazard.GetHazards().Single().GetHazardType());
        Assert.True(Managers.Save.WasHazardEncountered(HazardEnum.Fog));
    }

    [Fact]
    public void AKilledEnemyIsRecordedAndDropsScrapAndCores()
    {
        ActionPlayer player = ToStage();
        EnemyEntity boss = Object.FindObjectsOfType<EnemyEntity>().Single();
        int scrap = CurrencyConstants.ValueToScrap.Convert(boss.GetValue());

        DamageUtils.Hurt(player.GetEntity(), boss, new ActualDamage(boss.GetMaxHealth(), AttackRangeType.Melee), Vector2.right);
        EngineLoop.RunFrames(15);

        Assert.Equal(1, Managers.Save.GetEnemyStats(EntityEnum.Tank, false).killed);
        // The coins add up to the kill's worth, the smallest coin taking the rest.
        Assert.Equal(scrap, Object.FindObjectsOfType<ScrapPickup>().Sum(pickup => pickup.GetValue()));
        Assert.Contains(Object.FindObjectsOfType<Pickup>(), pickup => pickup is CorePickup);
    }

    [Fact]
    public void VictoryCollectsThePickupsWritesTheSaveAndReturnsToTheMapWithTheStageDestroyed()
    {
        ActionPlayer player = ToStage();
        MapStage stage = Managers.MapState.currentStage;
        string save = System.IO.Path.Combine(Application.persistentDataPath, "saveGame.sav");
        System.IO.File.Delete(save);

        EnemyEntity boss = Object.FindObjectsOfType<EnemyEntity>().Single();
        DamageUtils.Hurt(player.GetEntity(), boss, new ActualDamage(boss.GetMaxHealth(), AttackRangeType.Melee), Vector2.right);
        EngineLoop.RunUntil(() => Managers.Scene is MapSceneManager, 1200);
        Assert.True(System.IO.File.Exists(save));
        Assert.True(Managers.GameState.Scrap > 0);
        // The return's tutorials pause it until closed.
        for (int i = 0; i < 10 && Managers.MapState.currentStage != null; i++)
        {
            GameStart.Press(240, "Accept");
        }

        Assert.Equal(StageStateEnum.Destroyed, stage.state);
    }

    [Fact]
    public void WhenThePlayersDieTheContinueCountdownEndsInGameOverWithTheRunInTheHistoryAndTheMainMenu()
    {
        ToStage();
        EnemyEntity boss = Object.FindObjectsOfType<EnemyEntity>().Single();
        int runs = Managers.Save.RunHistory.Count;

        // The calsatia's death ejects its pilot (its tutorial pauses until closed); the pilot's is the last.
        for (int i = 0; i < 20 && Managers.Players.GetPlayers().Count > 0; i++)
        {
            if (Time.timeScale == 0f)
            {
                GameStart.Press(30, "Accept");
            }
            var player = (ActionPlayer)Managers.Players.GetPlayers()[0];
            DamageUtils.Hurt(boss, player.GetEntity(), new ActualDamage(100, AttackRangeType.Melee), Vector2.left);
            EngineLoop.RunFrames(90);
        }
        EngineLoop.RunUntil(() => Managers.Scene.GetPlayState() != PlayStateEnum.Playing, 300);
        Assert.Equal(PlayStateEnum.Continue, Managers.Scene.GetPlayState());
        EngineLoop.RunUntil(() => Managers.Scene.GetPlayState() == PlayStateEnum.GameOver, 1200);
        Assert.Equal(runs + 1, Managers.Save.RunHistory.Count);
        Assert.Equal(RunState.RunStateEnum.Failed, Managers.Save.RunHistory.Last().currentState);
        EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main Menu", 1200);

        Assert.Equal("Main Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StartInTheContinueCountdownRejoinsForACreditWithTheCalsatiaChosenInTheMidGameMenu()
    {
        ToStage();
        EnemyEntity boss = Object.FindObjectsOfType<EnemyEntity>().Single();
        for (int i = 0; i < 20 && Managers.Players.GetPlayers().Count > 0; i++)
        {
            if (Time.timeScale == 0f)
            {
                GameStart.Press(30, "Accept");
            }
            DamageUtils.Hurt(boss, ((ActionPlayer)Managers.Players.GetPlayers()[0]).GetEntity(), new ActualDamage(100, AttackRangeType.Melee), Vector2.left);
            EngineLoop.RunFrames(90);
        }
        EngineLoop.RunUntil(() => Managers.Scene.GetPlayState() == PlayStateEnum.Continue, 300);
        int credits = Managers.GameState.Credits;

        // Start, then Accept on the mid-game menu's calsatia.
        GameStart.Press(30, "Start");
        Assert.IsType<MidGameCalsatiaSelectPlayer>(Assert.Single(Managers.Players.GetPlayers()));
        GameStart.Press(30, "Accept");

        Assert.Equal(credits - 1, Managers.GameState.Credits);
        var player = Assert.IsType<ActionPlayer>(Assert.Single(Managers.Players.GetPlayers()));
        Assert.NotEqual(CalsatiaType.Unknown, player.GetState().calsatiaType);
    }

    [Fact]
    public void ACityIsWonWhenItsBuildingIsShotDownAndIsDestroyedOnTheMap()
    {
        ToCity();
        MapStage city = Managers.MapState.currentStage;
        Building building = Object.FindObjectsOfType<Building>().Single();
        Assert.Equal(StageTypeEnum.City, city.type);
        Assert.Equal(building, Managers.Objective.GetObjectives().Single());

        ShootUntilTheStageEnds();
        BackOnTheMap();

        Assert.True(building == null);
        Assert.Equal(StageStateEnum.Destroyed, city.state);
    }

    [Fact]
    public void AConvoyThatEscapesAtTheTimeLimitFailsTheStageAndFleesOnTheMap()
    {
        ToConvoy();
        MapStage convoy = Managers.MapState.currentStage;
        Assert.Equal(StageTypeEnum.TruckConvoy, convoy.type);

        // Unshot, its truck drives past the players and off the view; at the time limit (30 s) it escapes.
        EngineLoop.RunUntil(() => Managers.Scene is MapSceneManager, 60 * 40);
        Assert.Equal(StageStateEnum.Fleeing, convoy.state);
        Assert.Equal(new[] { EntityEnum.ConvoyTruck }, convoy.convoyComposition);
        Vector2i from = convoy.position;
        EngineLoop.RunUntil(() => convoy.state == StageStateEnum.Normal, 1200);

        Assert.NotEqual(from, convoy.position);
    }

    [Fact]
    public void TheShieldGeneratorIsWonByShotsAfterTheConvoyIsIntercepted()
    {
        ToConvoy();
        MapStage convoy = Managers.MapState.currentStage;
        ShootUntilTheStageEnds();
        BackOnTheMap();
        Assert.Equal(StageStateEnum.Destroyed, convoy.state);

        // Two tiles south and one west, onto the generator, and Accept at its prompt.
        GameStart.Press(140, "Down", "Down", "Left", "Accept");
        Delivered();
        MapStage generator = Managers.MapState.currentStage;
        Assert.Equal(StageTypeEnum.ShieldGenerator, generator.type);
        Assert.Equal(EntityEnum.ShieldGenerator, Assert.IsType<EnemyEntity>(Managers.Objective.GetObjectives().Single()).entityEnum);
        ShootUntilTheStageEnds();
        BackOnTheMap();

        Assert.Equal(StageStateEnum.Destroyed, generator.state);
    }
}
