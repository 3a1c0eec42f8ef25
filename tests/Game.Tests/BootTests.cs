using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class BootTests
{
    [Fact]
    public void StartGoesFromSceneZeroToTheMainMenuOptions()
    {
        string dataPath = GameStart.ToMainMenu();

        Assert.Equal("Main Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.True(File.Exists(Path.Combine(dataPath, "saveGame.sav")));
        var texts = DisplayTexts.Texts();
        Assert.Contains(MenuStrings.StartGame, texts);
        Assert.Contains(MenuStrings.ExitGame, texts);
    }

    [Fact]
    public void ExitConfirmedWritesTheSaveAndQuits()
    {
        string dataPath = GameStart.ToMainMenu();
        File.Delete(Path.Combine(dataPath, "saveGame.sav"));

        foreach (string press in new[] { "Cancel", "Accept", "Up", "Accept" })
        {
            Keys.Press(press, true);
            EngineLoop.RunFrames(Keys.HoldFrames);
            Keys.Press(press, false);
            EngineLoop.RunFrames(30);
        }

        Assert.True(EngineLoop.QuitRequested);
        Assert.True(File.Exists(Path.Combine(dataPath, "saveGame.sav")));
    }

    [Fact]
    public void StartGameOnTheFirstTierReachesTheSpaceshipsCalsatiaSelect()
    {
        GameStart.ToMainMenu();

        // Start game, then the tier-1 shortcut.
        foreach (string press in new[] { "Accept", "Accept" })
        {
            Keys.Press(press, true);
            EngineLoop.RunFrames(Keys.HoldFrames);
            Keys.Press(press, false);
            EngineLoop.RunFrames(60);
        }
        EngineLoop.RunUntil(() => Object.FindObjectOfType<CalsatiaSelectMenu>() != null, 600);
        EngineLoop.RunFrames(60);

        Assert.Equal("Spaceship", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Contains(UIStrings.PressStart.Replace("\n", " "), DisplayTexts.Texts());
        Assert.Single(Managers.Players.GetPlayers());
        Assert.NotNull(Object.FindObjectOfType<MenuCursor>());
    }

    [Fact]
    public void ChoosingTheSecondCalsatiaPutsTheKeyboardPlayerInTheSpaceshipToDeploy()
    {
        GameStart.ToMainMenu();
        foreach (string press in new[] { "Accept", "Accept" })
        {
            Keys.Press(press, true);
            EngineLoop.RunFrames(Keys.HoldFrames);
            Keys.Press(press, false);
            EngineLoop.RunFrames(60);
        }
        EngineLoop.RunUntil(() => Object.FindObjectOfType<CalsatiaSelectMenu>() != null, 600);
        EngineLoop.RunFrames(240);

        // Close the intro tutorial, move to the second column and choose it.
        foreach (string press in new[] { "Accept", "Right", "Accept" })
        {
            Keys.Press(press, true);
            EngineLoop.RunFrames(Keys.HoldFrames);
            Keys.Press(press, false);
            EngineLoop.RunFrames(60);
        }

        Assert.Equal(SpaceshipSceneManager.Mode.Deploy, ((SpaceshipSceneManager)Managers.Scene).GetMode());
        var player = Assert.IsType<SpaceshipPlayer>(Assert.Single(Managers.Players.GetPlayers()));
        Assert.Equal(CalsatiaType.Medusa, player.GetState().calsatiaType);
        Assert.Null(Object.FindObjectOfType<CalsatiaSelectMenu>());
    }
}
