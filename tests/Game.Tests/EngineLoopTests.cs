using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class EngineLoopTests
{
    /// <summary>
    /// The loading screen's Start runs its coroutine, which starts loading "Main Menu" with activation held at 0.9,
    /// fades the filter to black over timed waits, then lets the scene activate; the load destroys the loading screen.
    /// </summary>
    [Fact]
    public void LoadingScreenFadesToBlackThenActivatesMainMenu()
    {
        EngineLoop.Reset();
        int menuBuilds = 0;
        SceneManager.RegisterScene("Main Menu", () => menuBuilds++);
        LoadingScreenSceneManager loading = null;
        SpriteRenderer filter = null;
        SpriteRenderer emptyBar = null;
        EngineLoop.BuildDeferred(() =>
        {
            var barObject = new GameObject("Loading Bar");
            var emptyObject = new GameObject("Empty");
            emptyObject.transform.SetParent(barObject.transform);
            emptyBar = emptyObject.AddComponent<SpriteRenderer>();
            var bar = barObject.AddComponent<SpriteBar>();
            bar.emptyBar = emptyBar;
            filter = new GameObject("Dark Filter").AddComponent<SpriteRenderer>();
            filter.color = new Color(1f, 1f, 1f, 0f);
            loading = new GameObject("Loading Screen").AddComponent<LoadingScreenSceneManager>();
            loading.loadingBar = bar;
            loading.darkFilter = filter;
            loading.fadeToBlackLength = 0.5f;
        });

        EngineLoop.RunFrame();
        Assert.False(Cursor.visible);
        Assert.Equal(0f, emptyBar.transform.localPosition.x);

        Assert.True(EngineLoop.RunUntil(() => filter.color.a >= 1f, 120));
        Assert.Equal(0, menuBuilds);
        Assert.Equal(0f, filter.color.r);

        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Main Menu", 5));
        Assert.Equal(1, menuBuilds);
        Assert.True(loading == null);
        Assert.True(Time.time >= 0.5f);
    }
}

[Collection("Engine")]
public class GameLoopTests
{
    /// <summary>
    /// In the started game the logo (awake through SafeBehaviour, its intro a coroutine of timed waits) is skipped by
    /// a press that its Update sees: the main menu comes at once instead of after the intro.
    /// </summary>
    [Fact]
    public void PressDuringTheLogoIntroSkipsToTheMainMenu()
    {
        GameStart.Begin();
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<GameLogo>() != null && !Managers.GameState.showLogoIntro, 600));
        EngineLoop.RunFrames(10);
        Assert.Null(Object.FindObjectOfType<MainMenu>());

        GameStart.Press(0, "Accept");

        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<MainMenu>() != null, 5));
    }
}
