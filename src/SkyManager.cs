/*
 * Builds the sky backdrop from pooled objects: a sky object whose sprite comes from a SkyInfo,
 * plus optional stars and clouds prefabs. The SkyInfo normally comes from the world's list,
 * indexed by elapsed day phases, but OverrideSky forces one and rebuilds at once. Start builds the
 * sky only when the scene enables the background manager and no sky exists yet, for example from
 * an earlier OverrideSky.
 */
using UnityEngine;

public class SkyManager : BaseManager
{
    public PoolObject skyPrefab;
    
    private Scene _scene;
    private SkyInfo[] _worldSkyInfos;
    private SkyInfo _forcedSkyInfo;
    private PoolObject _sky;
    private PoolObject _stars;
    private PoolObject _clouds;
    
    #region init

    protected override void Initialize()
    {
        base.Initialize();

        _scene = Managers.Scene.GetScene();
    }
    
    private void Start()
    {
        EnsureSkyInfoInitialized();
        // _sky may already be set if OverrideSky ran before Start.
        if (_sky == null && ShouldCreateSky())
        {
            SkyInfo skyInfo = GetSkyInfo();
            if (skyInfo != null)
            {
                CreateSky(skyInfo);
            }
        }
    }

    private void EnsureSkyInfoInitialized()
    {
        // The world's sky infos are loaded lazily and only while no sky is forced; GetSkyInfo
        // calls this too, so it also works before Start.
        if (_forcedSkyInfo == null && _worldSkyInfos == null)
        {
           _worldSkyInfos = Managers.World.GetWorldInfo().skyInfos;
        }
    }

    private bool ShouldCreateSky()
    {
        return _scene != null && _scene.enableBackgroundManager;
    }

    #endregion
    public SkyInfo GetSkyInfo()
    {
        SkyInfo skyInfo;

        if (_forcedSkyInfo != null)
        {
            skyInfo = _forcedSkyInfo;
        }
        else
        {
            EnsureSkyInfoInitialized();
            int dayPhase = Managers.GameFlow.GetDayPhasesElapsed();
            // The list repeats as days pass: with four sky infos, phase 5 uses index 1.
            skyInfo = _worldSkyInfos[dayPhase % _worldSkyInfos.Length];
        }

        return skyInfo;
    }
    
    public void OverrideSky(SkyInfo skyInfo)
    {
        _forcedSkyInfo = skyInfo;
        CreateSky(_forcedSkyInfo);
    }

    private void CreateSky(SkyInfo skyInfo)
    {
        PoolManager poolManager = Managers.Pool;
        
        if (_sky != null)
        {
            // Old pieces are returned to the pool before new ones are popped, and their
            // references are cleared so they are not removed again.
            _sky.Remove(RemoveReasonEnum.Reinitialization);
            _sky = null;
        }
        
        if (_stars != null)
        {
            _stars.Remove(RemoveReasonEnum.Reinitialization);
            _stars = null;
        }
        
        if (_clouds != null)
        {
            _clouds.Remove(RemoveReasonEnum.Reinitialization);
            _clouds = null;
        }

        // A null SkyInfo leaves the scene with no sky at all.
        if (skyInfo != null)
        {
            _sky = poolManager.PopFromPool<PoolObject>(skyPrefab, null, true, true);
            _sky.GetSpriteRenderer().sprite = skyInfo.skySprite;

            if (skyInfo.starsPrefab != null)
            {
                _stars = poolManager.PopFromPool<PoolObject>(skyInfo.starsPrefab, null, true, true);
            }

            if (skyInfo.cloudsPrefab != null)
            {
                _clouds = poolManager.PopFromPool<PoolObject>(skyInfo.cloudsPrefab, null, true, true);
            }
        }
    }

    public bool IsNight()
    {
        return GetSkyInfo().isNight;
    }
}
