using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules that were mended in the game's own files (restored defaults, helpers made extensions,
/// FileSystem_Computer preferences) and that other code relies on.
/// </summary>
[Collection("Engine")]
public class MendedRulesTests
{
    [Fact]
    public void ComputerFileSystemKeepsPreferencesInPlayerPrefs()
    {
        string folder = Path.Combine(Path.GetTempPath(), "mended-rules-" + Guid.NewGuid().ToString("N"));
        string otherFolder = folder + "-other";
        Application.persistentDataPath = folder;
        var fileSystem = new FileSystem_Computer();
        fileSystem.Initialize();

        // Unset keys give back the default, typed like the default.
        Assert.Equal(5, fileSystem.GetPref("MusicVolume", 5));
        Assert.Equal("English", fileSystem.GetPref("Language", "English"));

        fileSystem.SetPref("MusicVolume", 7);
        fileSystem.SetPref("Language", "Spanish");
        Assert.Equal(7, PlayerPrefs.GetInt("MusicVolume", 0));
        fileSystem.SavePreferences();

        // Reading from another folder and back again goes through the saved file.
        Application.persistentDataPath = otherFolder;
        Assert.Equal(5, fileSystem.GetPref("MusicVolume", 5));
        Application.persistentDataPath = folder;
        Assert.Equal(7, fileSystem.GetPref("MusicVolume", 5));
        Assert.Equal("Spanish", fileSystem.GetPref("Language", "English"));

        fileSystem.ResetPreferences();
        Assert.Equal(5, fileSystem.GetPref("MusicVolume", 5));
    }

    [Fact]
    public void RandomRangeAndNoiseWithFloatsStayFloats()
    {
        for (int i = 0; i < 200; i++)
        {
            float value = RandomUtils.Range(0.25f, 0.75f);
            Assert.InRange(value, 0.25f, 0.75f);

            float noise = RandomUtils.Noise(0.5f);
            Assert.InRange(noise, -0.5f, 0.5f);

            // Two ints still pick the int overload, which counts both ends.
            int whole = RandomUtils.Range(1, 3);
            Assert.InRange(whole, 1, 3);
        }
        object boxed = RandomUtils.Range(1f, 2f);
        Assert.IsType<float>(boxed);
    }

    [Fact]
    public void HelpersWorkAsExtensions()
    {
        Assert.Equal("1:02:05", 3725f.FormatTimeSpan());
        Assert.Equal(1.3f, 1.26f.Clamp(), 3);
        Assert.Equal(180f, new Vector2(0f, -1f).VectorToAngle360(), 3);
        Assert.True(((GameObject)null).IsNull());
    }

    [Fact]
    public void PlayerStateIsActiveDefaults()
    {
        var selecting = new PlayerState();
        Assert.False(selecting.IsActive());
        Assert.True(selecting.IsActive(true));

        var playing = new PlayerState();
        playing.calsatiaType = CalsatiaType.Ogmios;
        playing.health = 0;
        Assert.True(playing.IsActive());
        Assert.False(playing.IsActive(useHp: true));
    }

    [Fact]
    public void EnumRulesUsedByTheMapAndMenus()
    {
        Assert.True(TerrainEnum.Desert.IsLand());
        Assert.False(TerrainEnum.Water.IsLand());
        Assert.False(TerrainEnum.Lava.IsLand());
        Assert.Equal(MapNavEnum.Water, TerrainEnum.Water.GetNavigationType());
        Assert.Equal(MapNavEnum.Default, TerrainEnum.Beach.GetNavigationType());

        Assert.True(StageStateEnum.Fleeing.IsAlive());
        Assert.False(StageStateEnum.Exploding.IsAlive());

        Assert.True(VelocityAdjustmentEnum.Replace_Ongoing_X.IsOngoing());
        Assert.False(VelocityAdjustmentEnum.Replace_X.IsOngoing());

        Assert.True(TutorialMode.Pause.FromCodex());
        Assert.False(TutorialMode.PauseMenu.FromCodex());
        Assert.True(TutorialMode.PauseMenu.FromPause());
        Assert.False(TutorialMode.Popup.FromPause());
    }

    [Fact]
    public void ATintClearedAtZeroStrengthLeavesTheRendererWhiteWithItsAlpha()
    {
        var renderer = new GameObject("Tinted").AddComponent<SpriteRenderer>();
        renderer.Colorize(ColorizeType.Tint, Colors.Red, 0.5f);
        renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, 0.5f);

        // As RendererGroup.ClearColorization does when a debuff's tint ends.
        renderer.Colorize(ColorizeType.Tint, Colors.White, 0f);

        Assert.Equal(new Color(1f, 1f, 1f, 0.5f), renderer.color);
    }
}
