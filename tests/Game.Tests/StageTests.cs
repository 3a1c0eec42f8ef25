using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StageTests
{
    /// <summary>
    /// A new run deployed, then the given stage entered as the map hands it on, its intro over, its
    /// players delivered and the first-time tutorials (hazard, controls) closed.
    /// </summary>
    internal static ActionPlayer ToStage(StageTypeEnum type)
    {
        GameStart.ToMainMenu();
        GameStart.Press(60, "Accept", "Accept");
        EngineLoop.RunUntil(() => Object.FindObjectOfType<CalsatiaSelectMenu>() != null, 600);
        EngineLoop.RunFrames(240);
        GameStart.Press(60, "Accept", "Right", "Accept");
        EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Map", 1200);
        EngineLoop.RunFrames(30);
        StageScenes.Enter(type);
        EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == type.ToString(), 600);
        for (int i = 0; i < 100 && !(Time.timeScale == 1f && Managers.Players.GetPlayers().FirstOrDefault() is ActionPlayer player
            && player.GetEntity().GetActiveForm().IsGrounded()); i++)
        {
            if (Time.timeScale == 0f)
            {
                GameStart.Press(30, "Accept");
            }
            EngineLoop.RunFrames(10);
        }
        return (ActionPlayer)Managers.Players.GetPlayers().Single();
    }

    [Fact]
    public void AStageStartsToPlayingWithTheRunsPlayerDeliveredOnTheGround()
    {
        ActionPlayer player = ToStage(StageTypeEnum.TankSquad);

        Assert.Equal("TankSquad", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(PlayStateEnum.Playing, Managers.Scene.GetPlayState());
        Assert.True(player.GetEntity().GetActiveForm().IsGrounded());
        Assert.Equal(0f, player.GetPosition().y, 2);
    }

    [Fact]
    public void APressMovesThePlayerAndJumpLiftsIt()
    {
        ActionPlayer player = ToStage(StageTypeEnum.TankSquad);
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
    public void ASquadWaveStaysWithinItsBudgetAndEachWaveIsAnObjective()
    {
        ToStage(StageTypeEnum.TankSquad);

        EnemyEntity[] wave = Object.FindObjectsOfType<EnemyEntity>();
        Assert.NotEmpty(wave);
        Assert.True(wave.Sum(e => e.value) <= Managers.EnemySpawn.GetEnemyBudget(Managers.GameFlow.GetDifficulty(), false));
        Assert.Equal((int)Managers.EnemySpawn.enemyWaves, Managers.Objective.GetObjectives().Count);
    }

    [Fact]
    public void TheStagesHazardsAreChosenFromTheWorldsAndMarkedEncounteredInTheSave()
    {
        ToStage(StageTypeEnum.TankSquad);

        Assert.Equal(HazardEnum.Fog, Managers.Hazard.GetHazards().Single().GetHazardType());
        Assert.True(Managers.Save.WasHazardEncountered(HazardEnum.Fog));
    }
}
