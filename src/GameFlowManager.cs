/*
 * Drives scene transitions and supplies run-wide formulas for difficulty, turn phases and price
 * inflation. Navigation methods set the stage type on GameState, raise onSceneChange and start
 * LoadSceneCoroutine. That coroutine freezes time, may fade to black, releases the pool and loads
 * the scene asynchronously; the fade back in starts on onPreloadComplete. Once _loadingNextScene
 * is set, later requests on the same instance still raise the event and set the stage type but
 * load nothing. Static flags let other code check whether the scene or the application is closing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameFlowManager : BaseManager
{
    public const string SceneName_MainMenu = "Main Menu";
    public const string SceneName_Spaceship = "Spaceship";
    public const string SceneName_MapGenerator = "Map Generator";
    public const string SceneName_Map = "Map";
    public const string SceneName_Credits = "Credits";

    private GameState _state;
    private MapState _mapState;
    private SaveManager _saveManager;
    private StageInfoManager _stageInfoManager;

    private bool _loadingNextScene;
    private bool _hasStageStarted;

    /// <summary>
    /// These flags are static, so they survive scene loads; Initialize clears _isSceneClosing for
    /// each new manager, while _isGameClosing is never cleared.
    /// </summary>
    private static bool _isSceneClosing;
    private static bool _isGameClosing;


    protected override void Initialize()
    {
        base.Initialize();

        _hasStageStarted = false;
        _isSceneClosing = false;

        _state = Managers.GameState;
        _mapState = Managers.MapState;
        _saveManager = Managers.Save;
        _stageInfoManager = Managers.StageInfo;
        Managers.Event.onPreloadComplete += OnPreloadComplete;
        Managers.Event.onStageStart += OnStageStart;
    }

    public void ResetGame(bool showLogoIntro = true)
    {
        _state.showLogoIntro = showLogoIntro;
        _saveManager.WriteSaveGame();
        _state.Reset();
        _mapState.Reset();
        StartCoroutine(LoadSceneCoroutine(SceneName_MainMenu));
    }

    public void Quit()
    {
        _saveManager.WriteSaveGame();
        Application.Quit();
    }

    private IEnumerator LoadSceneCoroutine(string sceneName)
    {
        if (!_loadingNextScene)
        {
            _loadingNextScene = true;
            Time.timeScale = 0; // Fail-safe: if for some reason scene switching hangs, freeze the game at least.
            // The return value of FadeOutOf decides whether the fade to black plays before
            // loading.
            bool changingScenes = Managers.Scene.FadeOutOf();

            // Fade to black when changing scenes
            if (changingScenes)
                yield return FadeOutCoroutine();

            // Set after the fade but before the pool is released and the scene is replaced, so
            // teardown during that work can see that the scene is closing.
            _isSceneClosing = true;

            Managers.Pool.ReleasePool();

            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
            while (!asyncLoad.isDone)
                yield return null;
        }
    }

    private void OnPreloadComplete()
    {
        // Fade from black
        if (Managers.Scene.FadeInto())
            StartCoroutine(FadeInCoroutine());
    }

    private void OnStageStart()
    {
        _hasStageStarted = true;
    }

    private IEnumerator FadeOutCoroutine()
    {
        var color = Colors.Black;
        // Alpha rises in steps of 0.1, about one step per frame, and is then forced to exactly 1,
        // because the float steps can stop short of it.
        for (float alpha = 0; alpha < 1; alpha += .1f)
        {
            color.a = alpha;
            Managers.Canvas.fadeOut.color = color;
            yield return new WaitForEndOfFrame();
        }
        color.a = 1;
        Managers.Canvas.fadeOut.color = color;
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator FadeInCoroutine()
    {
        var color = Colors.Black;
        for (float alpha = 1; alpha > 0; alpha -= .1f)
        {
            color.a = alpha;
            Managers.Canvas.fadeOut.color = color;
            yield return new WaitForEndOfFrame();
        }
        color.a = 0;
        Managers.Canvas.fadeOut.color = color;
        yield return new WaitForEndOfFrame();
    }

    public void OnSceneEnded(bool failure, bool advanceStage)
    {
        // The game resets only when no player is alive and no credits remain. Otherwise a failure
        // sends the stage back to the map as ExtraEasy and a success sends it back as Easy.
        if (!_state.AnyPlayerAlive() && _state.Credits <= 0)
            ResetGame(true);
        else
            ToConquestMap(failure ? StageStateEnum.ExtraEasy : StageStateEnum.Easy);
    }

    public void ToCredits(bool fromCodex)
    {
        ToNextScene(SceneName_Credits, fromCodex ? StageTypeEnum.CreditsFromCodex : StageTypeEnum.CreditsFromMap);
    }

    public void ToConquestMap(StageStateEnum newStageState = StageStateEnum.Normal)
    {
        // Without a generated map, it goes to the map generator and newStageState is dropped.
        if (_mapState.isMapGenerated)
        {
            if (_mapState.currentStage != null)
                _mapState.currentStage.SetState(newStageState);
            ToNextScene(SceneName_Map, StageTypeEnum.Undefined);
        }
        else
            ToMapGenerator();
    }

    public void ToMapGenerator()
    {
        ToNextScene(SceneName_MapGenerator, StageTypeEnum.Undefined);
    }

    public void ToSpaceship()
    {
        // Resetting the map state here means the next ToConquestMap goes to the generator.
        _mapState.Reset();
        ToNextScene(SceneName_Spaceship, StageTypeEnum.Spaceship);
    }

    public void ToNextMapStage(MapStage mapStage)
    {
        _mapState.currentStage = mapStage;
        var stage = _stageInfoManager.GetStage(mapStage.type);
        ToNextScene(stage);
    }

    public void ToNextScene(StageInfo stage)
    {
        ToNextScene(stage.scene.sceneName, stage.type);
    }

    public void ToNextScene(string nextSceneName, StageTypeEnum stageType = StageTypeEnum.Undefined)
    {
        Managers.Event.OnSceneChange();
        _state.currentStageType = stageType;
        StartCoroutine(LoadSceneCoroutine(nextSceneName));
    }

    public string GetCurrentSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    public int GetDayPhasesElapsed()
    {
        EnsureInitialized();
        // Each 15 turns count as one phase, so 47 turns give 3 before the debug override is
        // applied.
        int phasesElapsed = _mapState.elapsedTurns / 15;
        phasesElapsed = Managers.Debug.OverrideDayPhase(phasesElapsed);
        return phasesElapsed;
    }

    public float GetDifficulty(bool scaleWithPlayers = true, float factor = 1, int worldTier = -1, int elapsedTurns = -1)
    {
        EnsureInitialized();
        if (worldTier < 0)
            worldTier = _state.WorldTierReached;
        if (elapsedTurns < 0)
            elapsedTurns = _mapState.elapsedTurns;
        return GetDifficulty(scaleWithPlayers ? _state.GetPlayerCount(false) : 1, factor, worldTier, elapsedTurns);
    }

    /// <summary>
    /// Worked example with 2 players, factor 1, world 3 and 200 turns, if the turn cap is not hit:
    /// base 0.4 plus turns 0.2 gives 0.6. The player factor is 1.3, so the result is 1.6 × 1.3 − 1
    /// = 1.08. One player at world 1 with no turns gives 0, and negative results such as factor 0.5
    /// at world 1 are clamped to 0.
    /// </summary>
    public static float GetDifficulty(int players, float factor, int worldTier, int elapsedTurns)
    {
        float difficulty = (worldTier - 1) * 0.2f;

        // Cap elapsed turns scaling to a certain point, so that difficulty doesn't increase indefinitely when grinding turns.
        float turnFactor = elapsedTurns * 0.001f;
        turnFactor = Mathf.Min(turnFactor, DifficultyConstants.MaxDifficultyContributionFromTurns);
        difficulty += turnFactor;

        factor *= GetPlayerCountDifficultyFactor(players);
        difficulty = (difficulty + 1) * factor - 1;

        difficulty = Mathf.Max(0, difficulty);
        return difficulty;
    }

    public float GetDifficultyAdjustedValue(float easy, float hard, float curve, bool scaleWithPlayers = true, float difficultyFactor = 1, int worldTier = -1, int elapsedTurns = -1)
    {
        // curve reshapes the difficulty as an exponent, and LerpUnclamped lets difficulty above 1
        // extrapolate beyond hard.
        float adjustedDifficulty = Mathf.Pow(GetDifficulty(scaleWithPlayers, difficultyFactor, worldTier, elapsedTurns), curve);
        return Mathf.LerpUnclamped(easy, hard, adjustedDifficulty);
    }

    private static float GetPlayerCountDifficultyFactor(int numPlayers)
    {
        float factor = 1;
        if (numPlayers > 1)
            factor += (numPlayers - 1) * 0.3f;
        return factor;
    }

    public float GetInflation()
    {
        EnsureInitialized();
        return GetInflation(_state.WorldTierReached);
    }

    public float GetInflation(int world)
    {
        // Prices grow 21% per world: world 1 gives 1 and world 3 gives 1.4641.
        return Mathf.Pow(1.21f, world - 1);
    }

    public int GetRepairCost()
    {
        return InflationAdjustAndRound(40);
    }

    public int GetReviveCost()
    {
        return InflationAdjustAndRound(200);
    }

    public int GetCreditCost()
    {
        return InflationAdjustAndRound(300);
    }

    public int InflationAdjustAndRound(int price)
    {
        // The scaled price is truncated to an int before RoundToStep(10).
        return ((int)(price * GetInflation())).RoundToStep(10);
    }

    /// <summary>
    /// Unity calls this when the application quits; both flags are set so code running during
    /// shutdown can detect it.
    /// </summary>
    private void OnApplicationQuit()
    {
        _isSceneClosing = true;
        _isGameClosing = true;
    }



    public bool HasStageStarted()
    {
        return _hasStageStarted;
    }

    public static bool IsSceneClosing()
    {
        return _isSceneClosing;
    }

    public static bool IsGameClosing()
    {
        return _isGameClosing;
    }
}
