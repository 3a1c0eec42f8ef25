using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The side starts and small joins: an in-scene tool named with --with, the exception handler that the
/// scenes hold, the screenshot button and the module unlock state at the first start.
/// </summary>
[Collection("Engine")]
public class SideStartTests
{
    [Fact]
    public void AWorldSimulationAddedWithWithReportsEachTierOfItsRun()
    {
        var logs = new List<string>();
        GameStart.ToMainMenu(beforeStart: () => SceneTools.With.Add(nameof(WorldSequenceTest)));
        Application.logMessageReceived += (condition, stackTrace, type) => logs.Add(condition);

        // Start game, then the tier-1 shortcut: the spaceship is the first game scene.
        GameStart.Press(60, "Accept", "Accept");
        EngineLoop.RunUntil(() => logs.Any(log => log.StartsWith("World Type Breakdown")), 600);

        Assert.NotNull(Object.FindObjectOfType<WorldSequenceTest>());
        string breakdown = logs.Single(log => log.StartsWith("World Type Breakdown"));
        for (int tier = 1; tier <= 6; tier++)
        {
            Assert.Contains("World " + tier + " type ", breakdown);
        }
    }

    [Fact]
    public void AnExceptionLoggedWhilePlayingGoesThroughTheExceptionHandler()
    {
        string dataPath = GameStart.ToMainMenu();
        var errors = new List<string>();
        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            if (type == LogType.Error)
            {
                errors.Add(condition);
            }
        };

        Debug.LogException(new System.InvalidOperationException("Lost"));

        Assert.Contains(errors, error => error.Contains("An exception has occurred: InvalidOperationException: Lost"));
        // The crash report starts with a screenshot of the moment.
        Assert.NotEmpty(Directory.GetFiles(Path.Combine(dataPath, "Screenshots"), "*.png"));
    }

    [Fact]
    public void TheSaveScreenshotButtonWritesAPngUnderScreenshots()
    {
        string dataPath = GameStart.ToMainMenu();

        GameStart.Press(1, "Save Screenshot");

        string file = Assert.Single(Directory.GetFiles(Path.Combine(dataPath, "Screenshots"), "*.png"));
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(file).Take(4));
        Assert.Contains(DisplayTexts.Texts(), text => text.Contains(Path.GetFileName(file)));
    }

    [Fact]
    public void AFirstStartGivesNoUnlockAllModulesAchievement()
    {
        GameStart.ToMainMenu();

        Assert.False(Managers.Achievements.IsUnlocked(AchievementEnum.UnlockAllModules));
    }
}
