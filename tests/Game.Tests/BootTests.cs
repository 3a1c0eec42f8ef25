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
    public void ASaveFileHoldingAnythingButTheGamesSaveTypesIsNotReadAndANewSaveIsWrittenOverIt()
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        string save = Path.Combine(dataPath, "saveGame.sav");
        Directory.CreateDirectory(dataPath);
        using (FileStream file = File.Create(save))
        {
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, new System.Version(1, 0));
        }

        Application.persistentDataPath = dataPath;

        // As SaveManager loads it at the start: the file reads as no save, so the new save is written over it.
        bool shouldWrite = false;
        Assert.IsType<SaveGame_V4>(SaveGameUtils.LoadAndVerifySave(SaveGameUtils.CreateFileSystem(), ref shouldWrite));
        Assert.True(shouldWrite);
    }

    [Fact]
    public void ExitConfirmedWritesTheSaveAndQuits()
    {
        string dataPath = GameStart.ToMainMenu();
        File.Delete(Path.Combine(dataPath, "saveGame.sav"));

        GameStart.Press(30, "Cancel", "Accept", "Up", "Accept");

        Assert.True(EngineLoop.QuitRequested);
        Assert.True(File.Exists(Path.Combine(dataPath, "saveGame.sav")));
    }

    [Fact]
    public void StartGameOnTheFirstTierReachesTheSpaceshipsCalsatiaSelect()
    {
        GameStart.ToMainMenu();

        // Start game, then the tier-1 shortcut.
        GameStart.Press(60, "Accept", "Accept");
        EngineLoop.RunUntil(() => Object.FindObjectOfType<CalsatiaSelectMenu>() != null, 600);
        EngineLoop.RunFrames(60);

        Assert.Equal("Spaceship", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Contains(UIStrings.PressStart.Replace("\n", " "), DisplayTexts.Texts());
        Assert.Single(Managers.Players.GetPlayers());
        Assert.NotNull(Object.FindObjectOfType<MenuCursor>());
    }

    [Fact]
    public void ChoosingTheSecondCalsatiaDeploysTheKeyboardPlayerThroughTheMapGeneratorToTheMap()
    {
        GameStart.ToMainMenu();
        GameStart.Press(60, "Accept", "Accept");
        EngineLoop.RunUntil(() => Object.FindObjectOfType<CalsatiaSelectMenu>() != null, 600);
        EngineLoop.RunFrames(240);
        var scenes = new System.Collections.Generic.List<string>();
        UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> loaded = (scene, mode) => scenes.Add(scene.name);
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += loaded;

        // Close the intro tutorial, move to the second column and choose it: the deploy clip's event leaves.
        GameStart.Press(60, "Accept", "Right", "Accept");
        EngineLoop.RunUntil(() => scenes.Contains("Map"), 1200);
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= loaded;

        Assert.Equal(new[] { "Map Generator", "Map" }, scenes);
        var player = Assert.IsType<MapPlayer>(Assert.Single(Managers.Players.GetPlayers()));
        Assert.Equal(CalsatiaType.Medusa, player.GetState().calsatiaType);
    }
}
