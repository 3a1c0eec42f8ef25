/*
 * Common base for scene managers. Initialize caches shared managers, finds the scene object and
 * subscribes to the preload-complete and player-created events. While the play state is
 * Preloading, Update raises the preload-complete event every frame. The default handler starts the
 * stage, which sets Playing and stops the repeats. The class also keeps the credit, scrap and core
 * counts and supplies virtual defaults for scene queries that subclasses override.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public abstract class BaseSceneManager : BaseManager
{
    protected GameState _gameState;
    protected MapState _mapState;
    protected EventManager _eventManager;
    protected GameFlowManager _gameFlowManager;
    protected CanvasManager _canvasManager;
    protected PoolManager _pool;
    protected AudioManager _audioManager;
    protected PlayersManager _playersManager;

    /// <summary>
    /// Starts as Preloading, the state Update watches before raising the preload event.
    /// </summary>
    private PlayStateEnum _playState = PlayStateEnum.Preloading;
    protected Scene _scene;

    protected override void Initialize()
    {
        base.Initialize();

        _gameState = Managers.GameState;
        _mapState = Managers.MapState;
        _eventManager = Managers.Event;
        _gameFlowManager = Managers.GameFlow;
        _canvasManager = Managers.Canvas;
        _audioManager = Managers.Audio;
        _pool = Managers.Pool;
        _playersManager = Managers.GetManager<PlayersManager>();
        _scene = FindObjectOfType<Scene>();

        _eventManager.onPreloadComplete += OnPreloadComplete;
        _eventManager.onPlayerCreated += OnPlayerCreated;

        _canvasManager.ShowUI();
        _canvasManager.ShowPlayerUI(true);
    }

    protected virtual void Start()
    {
        _canvasManager.SetWorldText(string.Format("{0}\n{1}", UIStrings.World, _gameState.WorldTierReached));
    }

    protected virtual void Update()
    {
        // Fires every frame until some handler moves the state off Preloading. An
        // OnPreloadComplete override that never changes the state would raise the event on every
        // frame.
        if (GetPlayState() == PlayStateEnum.Preloading)
            _eventManager.OnPreloadComplete();
    }

    protected virtual void OnPreloadComplete()
    {
        Log.Debug("Preload phase ended for scene " + SceneManager.GetActiveScene().name);
        OnStageStart();
    }

    protected virtual void OnStageStart()
    {
        SetPlayState(PlayStateEnum.Playing);
        _eventManager.OnStageStart();
    }

    public virtual void SetPlayState(PlayStateEnum newState)
    {
        // No equality check is made, so listeners are told of every call even when the old and new
        // states match.
        PlayStateEnum oldState = _playState;
        _playState = newState;

        _eventManager.OnPlayStateChange(oldState, newState);
    }

    public PlayStateEnum GetPlayState()
    {
        return _playState;
    }

    public Scene GetScene()
    {
        // _scene is set only inside Initialize, so initialization runs first for callers that come
        // before it.
        EnsureInitialized();
        return _scene;
    }

    public virtual void OnPlayerCreated(BasePlayer player, SpawnCauseEnum origin)
    {
        // Only a start-press spawn costs a credit; for example, 2 credits become 1 and
        // ConsumedCredits rises by one. At 0 credits the clamp in SetCredits keeps the count at 0,
        // while ConsumedCredits still rises.
        if (origin == SpawnCauseEnum.Player_StartPressed)
        {
            SetCredits(_gameState.Credits - 1);
            _gameState.ConsumedCredits++;
        }
    }

    public void UpdateDifficultyDisplay()
    {
    }

    public void SetCredits(int credits)
    {
        // Clamped at zero, so -1 is stored as 0. The canvas is then refreshed to show the new
        // value.
        _gameState.Credits = Mathf.Max(0, credits);
        _canvasManager.UpdateCredits();
    }

    public void SetScrap(int scrap)
    {
        _gameState.Scrap = Mathf.Max(0, scrap);
        _canvasManager.UpdateScrap();
    }

    public void AddScrap(int amount, bool wasCollected = true)
    {
        // Negative amounts lower scrap through the same clamp. When wasCollected is true, the full
        // amount, not the clamped change, is added to CollectedScrap.
        SetScrap(GetScrap() + amount);

        if (wasCollected)
        {
            _gameState.CollectedScrap += amount;
        }
    }

    public bool SpendScrap(int amount)
    {
        bool wasFulfilled = false;

        // When scrap is short, nothing is spent and false is returned; for example, 5 scrap and a
        // cost of 8 leaves 5.
        if (GetScrap() >= amount)
        {
            SetScrap(GetScrap() - amount);
            wasFulfilled = true;
        }

        return wasFulfilled;
    }

    public int GetScrap()
    {
        return _gameState.Scrap;
    }

    public void AddCores(int amount)
    {
        // Cores live in the save data, not in the game state like credits and scrap.
        Managers.Save.Cores += amount;
        _canvasManager.UpdateCores();
    }

    public virtual void OnSceneEnded(bool failure = false)
    {
        Managers.GameFlow.OnSceneEnded(failure, true);
    }

    public virtual bool HasSceneBounds()
    {
        return false;
    }

    public virtual bool IsActionScene()
    {
        return false;
    }

    public virtual Bounds GetSceneBounds()
    {
        // Subclasses that return true from HasSceneBounds must override this, because the default
        // throws.
        throw new NotImplementedException();
    }

    public virtual float GetBaseSpawnHeight(MobilityType mobility, float x)
    {
        return 0;
    }

    public virtual StageCategoryEnum GetStageCategory()
    {
        return StageCategoryEnum.None;
    }

    public virtual void UpdateLight()
    {
    }

    public virtual float GetHorizonLevel()
    {
        // Game scenes override this; reaching the default logs an error and returns 0.
        Log.Err("GetHorizonLevel called on non-game scene manager.");
        return 0;
    }

    public virtual bool FadeInto()
    {
        return true;
    }

    public virtual bool FadeOutOf()
    {
        return true;
    }

    public virtual bool AllowNewPlayerStart()
    {
        return false;
    }
}
