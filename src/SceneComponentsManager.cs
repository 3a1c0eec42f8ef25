/*
 * Picks the scene's foreground, background and midground prefabs, instantiates them with an
 * optional hill spawner, and answers ground, horizon and terrain questions about the chosen
 * foreground. Initialize selects the prefabs only when the current scene enables the background
 * manager. The foreground is chosen first because background and midground selection read it, and
 * the midground also falls back to the background's. Start then sets the ambient light and
 * instantiates whatever was chosen. The debug methods destroy the instances and repeat selection
 * and creation in the same order.
 */
using System.Linq;
using UnityEngine;

public class SceneComponentsManager : BaseManager
{
    /// <summary>
    /// Candidates scored against the player's current map tile; consulted only when the hazard
    /// manager supplies no foreground.
    /// </summary>
    public SceneComponent[] stageForegrounds;
    /// <summary>
    /// Candidates scored against the tile returned by GetTileForBackground.
    /// </summary>
    public SceneComponent[] stageBackgrounds;
    
    /// <summary>
    /// Neighbour offsets tried in this order when looking for a tile to theme the background; the
    /// first offset that yields a tile is used.
    /// </summary>
    private static Vector2i[] BackgroundTileOffsets = new Vector2i[]
    {
        Vector2i.up,
        Vector2i.down,
        Vector2i.left,
        Vector2i.right
    };

    private MapState _mapState;
    private SceneForeground _foregroundPrefab;
    private SceneComponent _midgroundPrefab;
    private SceneComponent _backgroundPrefab;
    private SceneForeground _foreground;
    private SceneComponent _midground;
    private SceneComponent _background;
    private BaseSpawner _hillSpawner;
    /// <summary>
    /// True when the scene manager is a MapSceneManager; UpdateLight then uses the map sunlight
    /// colour.
    /// </summary>
    private bool _isMap;
    /// <summary>
    /// Highest height passed to RegisterHillHeight; it starts at 0 and only grows.
    /// </summary>
    private float _topHillHeight;
    private Collider2D _groundCollider;
    
    #region init
    
    protected override void Initialize()
    {
        base.Initialize();

        _mapState = Managers.MapState;
        _isMap = Managers.Scene is MapSceneManager;
        
        Scene stage = Managers.Scene.GetScene();
        // Stages without the background manager keep all three prefabs null, so Start creates
        // nothing and GetHorizonLevel returns 0.
        if (stage != null && stage.enableBackgroundManager)
        {
            // Order matters: SelectBackground and SelectMidground both read _foregroundPrefab, and
            // SelectMidground also reads _backgroundPrefab.
            _foregroundPrefab = SelectForeground();
            _backgroundPrefab = SelectBackground();
            _midgroundPrefab = SelectMidground();
        }
    }
    
    private void Start()
    {
        UpdateLight();
        // Each Create method copes with a null prefab by clearing its instance field.
        CreateForeground();
        CreateBackground();
        CreateMidground();
    }

    private SceneForeground SelectForeground()
    {
        // A foreground from the hazard manager takes priority and skips both the scoring and the
        // debug override.
        SceneComponent foreground = Managers.Hazard.GetForegroundPrefab();
        if (foreground == null)
        {
            MapTileInfo tile = _mapState.GetCurrentTile();
            // Candidates are scored by SceneComponentScorer against the current tile, and one is
            // picked through PickRandomHighestScoring.
            foreground = stageForegrounds.ToList()
                .PickRandomHighestScoring(new SceneComponentScorer(tile));
                        
            foreground = Managers.Debug.OverrideSceneForeground(foreground);
        }

        // Whatever was picked must be a SceneForeground for this cast to succeed; a null pick
        // stays null.
        return (SceneForeground)foreground;
    }

    private SceneComponent SelectBackground()
    {
        SceneComponent background;
        
        // Random.value lies in 0..1, so a chance of 1 always takes the foreground's background and
        // 0.25 takes it about one time in four.
        if (_foregroundPrefab != null && Random.value <= _foregroundPrefab.chanceToOverrideBackground)
        {
            background = _foregroundPrefab.overridenBackground;
        }
        else
        {
            MapTileInfo tile = GetTileForBackground();
            background = stageBackgrounds.ToList()
                .PickRandomHighestScoring(new SceneComponentScorer(tile));
        }

        // Unlike the foreground, every background passes through the debug override, including one
        // taken from the foreground.
        background = Managers.Debug.OverrideSceneBackground(background);
        return background;
    }

    private MapTileInfo GetTileForBackground()
    {
        // Stays null if none of the four neighbours has a tile; the scorer then receives null.
        MapTileInfo tile = null;

        // With the reuse chance the background is themed by the player's own tile, the same tile
        // that drives foreground scoring; otherwise a neighbouring tile is used.
        if (_foregroundPrefab != null && Random.value <= _foregroundPrefab.chanceToReuseTileForBackground)
        {
            tile = _mapState.GetTile(_mapState.playerPosition);
        }
        else
        {
            // Stops at the first neighbour found: if there is no tile above but one below, the
            // tile below is used.
            for (int i = 0; i < BackgroundTileOffsets.Length && tile == null; i++)
            {
                Vector2i mapPosition = _mapState.playerPosition + BackgroundTileOffsets[i];
                tile = _mapState.GetTile(mapPosition);
            }
        }

        return tile;
    }

    private SceneComponent SelectMidground()
    {
        SceneComponent midground = null;
        // A foreground's own midground wins; otherwise the background's midground is used, and
        // that may itself be null.
        if (_foregroundPrefab != null && _foregroundPrefab.midground != null)
        {
            midground = _foregroundPrefab.midground;
        }
        else if (_backgroundPrefab != null)
        {
            midground = _backgroundPrefab.midground;
        }

        return midground;
    }

    public bool HasForegroundTerrain(TerrainEnum terrain)
    {
        // Reads the instantiated foreground, which only exists once Start has run
        // CreateForeground.
        return _foreground.terrainTypes.Contains(terrain);
    }

    public bool HasForegroundFeature(FeatureEnum feature)
    {
        return _foreground.featureTypes.Contains(feature);
    }
    
    public SceneForeground GetForegroundPrefab()
    {
        EnsureInitialized();
        return _foregroundPrefab;
    }

    /// <summary>
    /// Scales the position and the size about the origin and keeps the sign of localScale.x: an
    /// item at (3,1) with x scale -1 and scale 2 moves to (6,2) and gets localScale (-2,2,1) before
    /// ClampPosition.
    /// </summary>
    public void ScaleItem(GameObject item, float scale)
    {
        item.SetPosition(item.transform.position * scale);
        item.transform.localScale = new Vector3(item.transform.localScale.x.Sign() * scale, scale, 1f);
        item.ClampPosition();
    }

    private void CreateForeground()
    {
        if (_foregroundPrefab == null)
        {
            _foreground = null;
        }
        else
        {
            _foreground = Instantiate(_foregroundPrefab);
        }

        // Hills need the scene to enable them and the foreground to carry a hill spawner prefab;
        // otherwise the field is cleared so that a later debug rebuild has nothing stale to
        // destroy.
        if (Managers.Scene.GetScene().enableHills && _foreground != null && _foreground.hillSpawnerPrefab != null)
        {
            _hillSpawner = Instantiate(_foreground.hillSpawnerPrefab);
        }
        else
        {
            _hillSpawner = null;
        }
    }

    private void CreateBackground()
    {
        if (_backgroundPrefab == null)
        {
            _background = null;
            return;
        }

        _background = Instantiate(_backgroundPrefab);
    }

    private void CreateMidground()
    {
        if (_midgroundPrefab == null)
        {
            _midground = null;
            return;
        }

        _midground = Instantiate(_midgroundPrefab);
    }

    public void RegisterHillHeight(float height)
    {
        // Only raises the value: reports of 2, then 5, then 3 leave 5, and negative heights never
        // lower it below its starting 0.
        _topHillHeight = Mathf.Max(_topHillHeight, height);
    }

    /// <summary>
    /// Example: with includeHills, a _topHillHeight of 3 and a foreground groundLevel of 1.5, the
    /// result is 3; without hills it is 1.5; with neither flag it is 0.
    /// </summary>
    public float GetGroundLevel(bool includeHills = false, bool includePlatforms = true)
    {
        EnsureInitialized();

        float level = includeHills ? _topHillHeight : 0;
        if (includePlatforms && _foregroundPrefab != null)
        {
            level = Mathf.Max(level, _foregroundPrefab.groundLevel);
        }

        return level;
    }

    public float GetHorizonLevel()
    {
        EnsureInitialized();
        
        // Falls back to 0 when no foreground was selected.
        float height = 0;
        if (_foregroundPrefab != null)
        {
            height = _foregroundPrefab.horizonLevel;
        }

        return height;
    }
    
    public void UpdateLight()
    {
        SkyInfo skyInfo = Managers.Sky.GetSkyInfo();
        // Public so that the light can be reapplied after Start; map scenes take a separate
        // sunlight colour from the same SkyInfo.
        RenderSettings.ambientLight = _isMap ? skyInfo.mapSunlightColor : skyInfo.sunlightColor;
    }
    
    public bool HasGround()
    {
        EnsureInitialized();
        
        // Becomes true if any terrain type is land, or if any feature is a city or a road; the
        // loops do not stop early, so later entries can only confirm the result.
        bool hasGround = false;
        
        for (int i = 0; i < _foregroundPrefab.terrainTypes.Length; i++)
        {
            if (_foregroundPrefab.terrainTypes[i].IsLand())
            {
                hasGround = true;
            }
        }

        for (int i = 0; i < _foregroundPrefab.featureTypes.Length; i++)
        {
            if (_foregroundPrefab.featureTypes[i] == FeatureEnum.City || _foregroundPrefab.featureTypes[i].IsRoad())
            {
                hasGround = true;
            }
        }

        return hasGround;
    }

    public bool IsUnderground(float y)
    {
        // With both flags off GetGroundLevel returns 0, so this is true exactly when y is below 0,
        // whatever the foreground or the hills.
        return y < GetGroundLevel(false, false);
    }

    public void SetGroundCollider(Collider2D collider)
    {
        // Only stored here, to be handed back by GetGroundCollider.
        _groundCollider = collider;
    }

    public Collider2D GetGroundCollider()
    {
        return _groundCollider;
    }
    
    #endregion

    #region debug

    public void DebugRecreateForeground()
    {
        // The old instances are destroyed and their fields cleared before reselection, so the new
        // foreground and hill spawner never coexist with the old ones.
        if (_foreground != null)
        {
            Destroy(_foreground.gameObject);
            _foreground = null;
        }
        
        if (_hillSpawner != null)
        {
            Destroy(_hillSpawner.gameObject);
            _hillSpawner = null;
        }

        // Clears any fluid before the foreground is replaced.
        Managers.Fluid.SetFluid(FluidEnum.None, -GameConstants.BigNumber);
        _foregroundPrefab = SelectForeground();
        CreateForeground();
        // Background and midground selection depend on the foreground prefab, so they are rebuilt
        // as well.
        DebugRecreateBackground();
    }
    
    public void DebugRecreateBackground()
    {
        if (_background != null)
        {
            Destroy(_background.gameObject);
            _background = null;
        }
        if (_midground != null)
        {
            Destroy(_midground.gameObject);
            _midground = null;
        }
        // Both are selected before either is created, and the midground after the background
        // because it can fall back to the background's midground.
        _backgroundPrefab = SelectBackground();
        _midgroundPrefab = SelectMidground();
        CreateBackground();
        CreateMidground();
    }
    
    #endregion
}
