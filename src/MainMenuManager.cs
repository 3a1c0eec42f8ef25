/*
 * Runs the main menu opening in steps: studio logo, then the game logo intro with the intro
 * playlist, then the menu itself. Initialize creates the logo and art UI up front. Once preloading
 * finishes, one-time achievements are unlocked and the first step runs; each later call to
 * NextMainMenuStep advances according to flags in the game state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene manager for the Main Menu.
/// </summary>
public class MainMenuManager : SimpleSceneManager
{
    public BaseMenu mainMenuPrefab;
    public StudioLogo studioLogoPrefab;
    public GameLogo gameLogoPrefab;
    public MainMenuCalsatiaArt calsatiaArtPrefab;

    private static readonly List<MusicType> IntroPlaylist = new List<MusicType>
    {
        MusicType.Intro,
        MusicType.Spaceship
    };

    private MusicManager _musicManager;
    private GameLogo _gameLogo;
    private StudioLogo _studioLogo;
    private MainMenuCalsatiaArt _calsatiaArt;

    protected override void Initialize()
    {
        base.Initialize();

        this._musicManager = Managers.Music;
        this._studioLogo = Managers.Canvas.CreateUI(UILayerEnum.Menu, this.studioLogoPrefab, false, false);
        this._gameLogo = Managers.Canvas.CreateUI(UILayerEnum.Menu, this.gameLogoPrefab, false, false);
        this._calsatiaArt = Managers.Canvas.CreateUI(UILayerEnum.Menu, this.calsatiaArtPrefab, false, false);
    }

    protected override void OnPreloadComplete()
    {
        base.OnPreloadComplete();
        Managers.Achievements.UnlockOneTimeAchievements();
        this.NextMainMenuStep();
    }

    public void NextMainMenuStep()
    {
        // Each logo branch clears its flag after starting, so the next call moves on to the
        // following step and finally to the menu.
        if (this._gameState.showStudioLogo)
        {
            this._musicManager.StopMusic();
            _studioLogo.SetGameObjectActive(true);
            _studioLogo.StartCoroutine(this._studioLogo.LogoCoroutine());
            this._gameState.showStudioLogo = false;
        }
        else if (this._gameState.showLogoIntro)
        {
            this._musicManager.PlaySequential(IntroPlaylist, 0, true);
            _gameLogo.SetGameObjectActive(true);
            _gameLogo.StartCoroutine(this._gameLogo.IntroCoroutine());
            this._gameState.showLogoIntro = false;
        }
        else
        {
            this._calsatiaArt.Darken(1f);
            Managers.Canvas.CreateUI(UILayerEnum.Menu, this.mainMenuPrefab, true, false);
            this._calsatiaArt.FinishEntrance();
        }
    }

    public void OnMainMenuActive(bool active)
    {
        // Hiding or showing the menu also toggles the logo and art; the idle coroutine starts
        // again each time the menu becomes active.
        this._gameLogo.gameObject.SetActive(active);
        this._calsatiaArt.SetGameObjectActive(active);
        this._calsatiaArt.FinishEntrance();

        if (active)
        {
            this._gameLogo.StartCoroutine(this._gameLogo.IdleCoroutine());
        }
    }

    public MainMenuCalsatiaArt GetCalsatiaArt()
    {
        // Ensures Initialize has run, since the art is only created there.
        EnsureInitialized();
        return this._calsatiaArt;
    }

}
