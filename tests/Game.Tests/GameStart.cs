using System;
using System.Linq;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Starts the game as the start program does, from a clean engine, as a new run of the program.</summary>
public static class GameStart
{
    /// <summary>Resets the engine and the game's statics, then loads scene 0 with the given (or a fresh) data folder.</summary>
    public static string Begin(string dataPath = null, Action beforeStart = null)
    {
        EngineLoop.Reset();
        Managers.PersistentManagers.Clear();
        // The game lets Steam start once a process, and a test process runs many sessions.
        typeof(SteamManager).GetField("EverInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        dataPath ??= Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        beforeStart?.Invoke();
        // The game reads the screenshot folder, under the data path, into statics once a process.
        BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
        string screenshots = Path.Combine(dataPath, (string)typeof(ScreenshotUtils).GetField("ScreenshotsFolder", statics).GetValue(null));
        typeof(ScreenshotUtils).GetField("_screenshotsPath", statics).SetValue(null, screenshots);
        typeof(ScreenshotUtils).GetField("_screenshotPath", statics).SetValue(null, Path.Combine(screenshots, (string)typeof(ScreenshotUtils).GetField("ScreenshotName", statics).GetValue(null)));
        Program.Start(dataPath);
        return dataPath;
    }

    public static string ToMainMenu(string dataPath = null, Action beforeStart = null)
    {
        dataPath = Begin(dataPath, beforeStart);
        EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<MainMenu>() is MainMenu menu && menu.CanMove(), 3000);
        return dataPath;
    }

    /// <summary>A new run from the main menu: Start game, the tier-1 shortcut, the second calsatia chosen, deployed to the map.</summary>
    public static string ToMap()
    {
        string dataPath = ToMainMenu();
        Press(60, "Accept", "Accept");
        EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<CalsatiaSelectMenu>() != null, 600);
        EngineLoop.RunFrames(240);
        // Close the intro tutorial, move to the second column and choose it.
        Press(60, "Accept", "Right", "Accept");
        EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<MapPlayer>() is MapPlayer player && !player.IsBusy(), 1200);
        // Close the map tutorial.
        Press(60, "Accept");
        return dataPath;
    }

    /// <summary>Each enemy stage in turn, won as its victory sequence ends it, until the exit ship lands; then aboard.</summary>
    public static void ConquerWorld()
    {
        MapState map = Managers.MapState;
        for (int i = 0; i < 200 && SceneManager.GetActiveScene().name != "Spaceship"; i++)
        {
            if (Managers.Scene is StageSceneManager)
            {
                Managers.Scene.OnSceneEnded(false);
                EngineLoop.RunUntil(() => Managers.Scene is MapSceneManager, 600);
                continue;
            }
            MapStage target = map.stages.Where(stage => stage.IsActiveState() && (stage.type.IsEnemy() || stage.type == StageTypeEnum.ExitSpaceship))
                .OrderByDescending(stage => stage.type == StageTypeEnum.ExitSpaceship).ThenBy(stage => Vector2i.Distance(stage.position, map.playerPosition)).FirstOrDefault();
            Vector2i at = map.playerPosition;
            GameStart.Press(120, map.currentStage != null || target == null ? "Accept" : at.x < target.position.x ? "Right" : at.x > target.position.x ? "Left"
                : at.y < target.position.y ? "Up" : at.y > target.position.y ? "Down" : "Accept");
        }
        EngineLoop.RunFrames(120);
    }

    /// <summary>Presses each on the stand-in keyboard in turn, held as the start holds a press, then runs the frames given.</summary>
    public static void Press(int framesAfter, params string[] presses)
    {
        foreach (string press in presses)
        {
            Keys.Press(press, true);
            EngineLoop.RunFrames(Keys.HoldFrames);
            Keys.Press(press, false);
            EngineLoop.RunFrames(framesAfter);
        }
    }

    /// <summary>The exceptions that the game logs from its making on.</summary>
    public sealed class ExceptionLog
    {
        private readonly System.Collections.Generic.List<string> _exceptions = new System.Collections.Generic.List<string>();

        public ExceptionLog()
        {
            Application.logMessageReceived += OnLog;
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception)
            {
                _exceptions.Add(condition + "\n" + stackTrace);
            }
        }

        /// <summary>Stops listening and asserts that none was logged.</summary>
        public void AssertNone()
        {
            Application.logMessageReceived -= OnLog;
            Xunit.Assert.Empty(_exceptions);
        }
    }
}
