/*
 * Holds the stage's one active fluid, made up of its type, surface level and matching FluidInfo
 * settings. It answers submersion, speed, damping and sinking queries against that fluid. SetFluid
 * picks the settings, preloads the splash effect and moves the visual plane; Initialize starts
 * with FluidEnum.None. Splash spreads pooled splash effects along an object's width at the surface
 * and plays a sound. During the stage intro, sinking can be suppressed and then ramped back in
 * after the stage starts, through _sinkFactor.
 */
using UnityEngine;

public class FluidManager : BaseManager
{
    private const float SplashSeparationX = 5;
    private const float FluidPlaneOffset = 1.5f;
    private const float SinkTransitionDuration = 2;

    public FluidInfo[] fluidsInfo;
    public Transform fluidPlane;
    public DrowningDebuff drowningDebuffPrefab;

    private PoolManager _pool;
    private AudioManager _audio;
    private BaseSceneManager _scene;

    private FluidEnum _fluidType;
    private FluidInfo _currentFluidInfo;
    /// <summary>
    /// The default level of -BigNumber puts the surface far below everything, so GetSubmersion
    /// returns 0 when no level is given.
    /// </summary>
    private float _fluidLevel;

    /// <summary>
    /// Multiplies the maximum sink speed: 0 stops sinking and 1 leaves it unchanged.
    /// </summary>
    private float _sinkFactor = 1;




    protected override void Initialize()
    {
        base.Initialize();

        _pool = Managers.Pool;
        _audio = Managers.Audio;
        _scene = Managers.Scene;

        SetFluid(FluidEnum.None);

        Managers.Event.onPlayStateChange += OnPlayStateChange;
    }

    public void SetFluid(FluidEnum fluidType, float level = -GameConstants.BigNumber)
    {
        _fluidType = fluidType;
        _fluidLevel = level;

        _currentFluidInfo = null;
        // Does not stop at the first match, so the last entry of a type wins; with no match,
        // _currentFluidInfo stays null, which Splash checks for.
        for (int i = 0; i < fluidsInfo.Length; i++)
        {
            if (fluidsInfo[i].type == fluidType)
            {
                _currentFluidInfo = fluidsInfo[i];
                if (_currentFluidInfo.splashPrefab != null)
                    _currentFluidInfo.splashPrefab.EnsurePreloaded(Managers.Pool, GameConstants.LargePreloadAmount);
            }
        }

        // The visual plane sits FluidPlaneOffset above the fluid level.
        fluidPlane.SetPosition(new Vector2(0, level + FluidPlaneOffset));

        CheckIntroSinking();
    }

    private void OnPlayStateChange(PlayStateEnum oldState, PlayStateEnum newState)
    {
        CheckIntroSinking();
    }

    /// <summary>
    /// Called from both SetFluid and play-state changes, so the suppression applies whichever of
    /// the two happens later.
    /// </summary>
    private void CheckIntroSinking()
    {
        if (_scene.GetPlayState() == PlayStateEnum.StageIntro && _currentFluidInfo.disableSinkingDuringIntro)
        {
            _sinkFactor = 0;
            // Sinking starts at zero and, once onStageStart fires, ramps back up over
            // SinkTransitionDuration through the callback that writes _sinkFactor.
            Managers.Event.onStageStart += () => StartCoroutine(TimeUtils.TransitionCoroutine_TimeStep(x => _sinkFactor = x, SinkTransitionDuration, false, 0.1f));
        }
    }


    public float GetFluidLevel()
    {
        EnsureInitialized();
        return _fluidLevel;
    }

    public bool HasWater()
    {
        EnsureInitialized();
        return _fluidType == FluidEnum.Water;
    }

    public bool IsSubmersionLethal()
    {
        EnsureInitialized();
        return _currentFluidInfo.isSubmersionLethal;
    }

    /// <summary>
    /// InverseLerp clamps, so the result is 0 when the level is below yMin and 1 when it is above
    /// yMax. For example, yMin 0, yMax 4 and level 1 give 0.25.
    /// </summary>
    public float GetSubmersion(float yMin, float yMax)
    {
        return Mathf.InverseLerp(yMin, yMax, _fluidLevel);
    }

    public void Splash(GameObject origin, Bounds bounds)
    {
        if (_currentFluidInfo != null && _currentFluidInfo.splashPrefab != null)
        {
            float yPos = _fluidLevel + _currentFluidInfo.splashMarginY;
            // Splashes are placed every 5 units rightward from the centre while below max.x, then
            // leftward from centre minus 5 while above min.x. For bounds from -7 to 7 this gives x
            // = 0, 5 and -5, all at one shared height and with one sound.
            for (float xPos = bounds.center.x; xPos < bounds.max.x; xPos += SplashSeparationX)
                Splash(_currentFluidInfo.splashPrefab, new Vector2(xPos, yPos));
            for (float xPos = bounds.center.x - SplashSeparationX; xPos > bounds.min.x; xPos -= SplashSeparationX)
                Splash(_currentFluidInfo.splashPrefab, new Vector2(xPos, yPos));
            _audio.Play(_currentFluidInfo.splashSound, origin);
        }
    }

    private void Splash(PoolObject prefab, Vector2 position)
    {
        var splash = _pool.PopFromPool<PoolObject>(prefab, null);
        // The pool may return null, in which case no position is set.
        if (splash != null)
            splash.SetPosition(position);
    }

    public float GetSubmersion(Bounds bounds)
    {
        return GetSubmersion(bounds.min.y, bounds.max.y);
    }

    public float GetSpeedFactor(PhysicalObject sinker, float submersion)
    {
        return _currentFluidInfo.GetSpeedFactor(sinker, submersion);
    }

    public Vector2 GetDampRate(PhysicalObject sinker, float submersion)
    {
        return _currentFluidInfo.GetDampRate(sinker, submersion);
    }

    public float GetMaxSinkSpeed(PhysicalObject obj)
    {
        return _currentFluidInfo.GetMaxSinkSpeed(obj) * _sinkFactor;
    }
}
