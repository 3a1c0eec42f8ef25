using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu's jobs other than starting and quitting, played through the running game from
/// the keyboard: each goes in, does its job and backs out without an exception.
/// </summary>
[Collection("Engine")]
public class MainMenuTests
{
    private GameStart.ExceptionLog _exceptions;

    /// <summary>Starts at the main menu, recording the exceptions that the game logs from then on.</summary>
    private string ToMainMenu()
    {
        string dataPath = GameStart.ToMainMenu();
        _exceptions = new GameStart.ExceptionLog();
        return dataPath;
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
    public void UnlocksListTheModulesAndBuyingTheFirstUnlocksIt()
    {
        ToMainMenu();
        Managers.Save.Cores = 10;

        Press("Down", "Accept");
        // The cheapest module to unlock comes first, described as the codex would once seen.
        Assert.Contains(ModuleStrings.GetModuleDescription(ModuleEnum.Lightning, FormType.None).Replace("\n", " "), DisplayTexts.Texts());
        Assert.Equal(UnlockStateEnum.Locked, Managers.Module.GetModuleUnlockState(ModuleEnum.Lightning));

        // Buy it (the confirmation says yes by default), then back to the main menu.
        Press("Accept", "Accept", "Cancel");
        Assert.Equal(UnlockStateEnum.Unlocked_Unseen, Managers.Module.GetModuleUnlockState(ModuleEnum.Lightning));
        // Lightning costs 5 cores (ModuleEnumExtensionMethods.UnlockPrices).
        Assert.Equal(5, Managers.Save.Cores);
        Assert.True(Object.FindObjectOfType<MainMenu>().isActiveAndEnabled);
        AssertNoExceptions();
    }

    [Fact]
    public void LibraryShowsTheUniversalControlsTutorial()
    {
        ToMainMenu();

        // Library, Tutorials, then the fourth entry: the first that is always unlocked.
        Press("Down", "Down", "Accept", "Accept", "Down", "Down", "Down", "Accept");
        Assert.Contains(TutorialStrings.UniversalControlsTutorial, DisplayTexts.Texts());

        Press("Accept", "Cancel", "Cancel");
        Assert.True(Object.FindObjectOfType<MainMenu>().isActiveAndEnabled);
        AssertNoExceptions();
    }

    [Fact]
    public void LibrarySubmenusOpenAndBackOut()
    {
        ToMainMenu();
        Press("Down", "Down", "Accept");

        // The codex's entries after the tutorials, in their order on screen.
        var menus = new[]
        {
            typeof(AchievementsMenu), typeof(ModuleCodexMenu), typeof(RunHistoryMenu), typeof(ArtworkSelectMenu),
            typeof(EnemyCodexMenu), typeof(HazardCodexMenu), typeof(MusicTestMenu),
        };
        foreach (System.Type menu in menus)
        {
            Press("Down", "Accept");
            Assert.True(((Behaviour)Object.FindObjectOfType(menu)).isActiveAndEnabled, menu.Name);
            Press("Down", "Right", "Cancel");
            Assert.True(Object.FindObjectOfType<CodexMenu>().isActiveAndEnabled, menu.Name);
        }
        AssertNoExceptions();
    }

    [Fact]
    public void LibraryMusicTestPlaysATrackAndBackRestoresTheMenuMusic()
    {
        ToMainMenu();
        var menuMusic = new List<MusicType>(Managers.Music.GetPlaylist());

        // Library, then up past Back and Credits to the music test; its first track is unlocked.
        Press("Down", "Down", "Accept", "Up", "Up", "Up", "Accept", "Accept");
        Assert.Equal(new[] { MusicType.Intro }, Managers.Music.GetPlaylist());

        Press("Cancel");
        Assert.Equal(menuMusic, Managers.Music.GetPlaylist());
        AssertNoExceptions();
    }

    [Fact]
    public void MusicPlayedDuringASequenceReplacesItsPlaylist()
    {
        ToMainMenu();

        // The intro's sequence, then a track before its first clip ends: the sequence stops with it.
        Managers.Music.PlaySequential(new List<MusicType> { MusicType.Intro, MusicType.WorldMap });
        Managers.Music.PlayMusic(MusicType.Credits);
        EngineLoop.RunFrames(120);

        Assert.Equal(new[] { MusicType.Credits }, Managers.Music.GetPlaylist());
        AssertNoExceptions();
    }

    [Fact]
    public void AudioOptionsSaveTheMusicVolumeAsAPreference()
    {
        ToMainMenu();
        int volume = Managers.Preferences.GetMusicVolume();

        // Options, Audio Options, Music Volume: two steps up, then back out.
        Press("Down", "Down", "Down", "Accept", "Down", "Down", "Accept", "Down", "Right", "Right", "Cancel", "Cancel");
        Assert.Equal(volume + 2, Managers.Preferences.GetMusicVolume());
        Assert.Equal(volume + 2, PlayerPrefs.GetInt(PreferenceEnum.MusicVolume.ToString()));
        AssertNoExceptions();
    }

    [Fact]
    public void VisualOptionsSaveTheScreenShakeAsAPreference()
    {
        ToMainMenu();
        int shake = Managers.Preferences.GetScreenShakeSliderValue();

        // Options, Visual Options, Screen Shake: one step down.
        Press("Down", "Down", "Down", "Accept", "Down", "Accept", "Down", "Down", "Down", "Left", "Cancel", "Cancel");
        Assert.Equal(shake - 1, Managers.Preferences.GetScreenShakeSliderValue());
        AssertNoExceptions();
    }

    [Fact]
    public void PcOptionsCycleTheFrameRateCap()
    {
        ToMainMenu();
        int cap = Managers.Screen.GetFPSCap();

        // Options, PC Options, FPS Cap: the next cap.
        Press("Down", "Down", "Down", "Accept", "Down", "Down", "Down", "Accept", "Down", "Down", "Down", "Right", "Cancel", "Cancel");
        Assert.NotEqual(cap, Managers.Screen.GetFPSCap());
        Assert.Equal(Managers.Screen.GetFPSCap(), Managers.Preferences.GetFPSCap());
        AssertNoExceptions();
    }

    [Fact]
    public void DataManagementDeleteSaveClearsTheCores()
    {
        ToMainMenu();
        Managers.Save.Cores = 50;
        Managers.Save.WriteSaveGame();

        // Options, Data management, Delete save, then "Yes" (above the preselected "No").
        Press("Down", "Down", "Down", "Accept", "Down", "Down", "Down", "Down", "Accept", "Down", "Down", "Accept", "Up", "Accept");
        EngineLoop.RunUntil(() => Object.FindObjectOfType<MainMenu>() is MainMenu menu && menu.CanMove(), 600);
        Assert.Equal(0, Managers.Save.Cores);
        AssertNoExceptions();
    }

    [Fact]
    public void PatchNotesShowTheLatestNotesAndClose()
    {
        ToMainMenu();

        // Up from the first option reaches the last one, the patch notes.
        Press("Up", "Accept");
        Assert.True(Object.FindObjectOfType<PatchNotesDisplay>().isActiveAndEnabled);
        Assert.Contains(string.Format(TutorialStrings.PageCount, 1, 1), DisplayTexts.Texts());

        Press("Accept");
        Assert.True(Object.FindObjectOfType<MainMenu>().isActiveAndEnabled);
        AssertNoExceptions();
    }
}
