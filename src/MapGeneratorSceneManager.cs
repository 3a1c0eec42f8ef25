/*
 * Builds a new conquest map and then switches to it. Start resets the map state, sizes the tile
 * grid and queues this world's reinforcements. It then runs a fixed pipeline: terrain, paths, tile
 * connections, free-tile lists, stages, where each step reads what the earlier ones wrote into the
 * map state. The free-tile lists group unused tiles by terrain, by feature and by city fit.
 * GetSpawnPosition draws positions from them and RemoveFreeTile takes each used tile out, so a
 * tile handed out once is not handed out again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapGeneratorSceneManager : BaseSceneManager
{
    public DiffInt mapWidth;
    public DiffInt mapHeight;

    [ArrayElementTitle("stage")]
    public MapStageGenerator[] stageGenerators;

    [ArrayElementTitle("category")]
    public MapStageCategoryGenerator[] stageCategoryGenerators;

    [ArrayElementTitle("pathType")]
    [Tooltip("Generation info for roads, rivers, etc.")]
    public MapPathGenerator[] pathGenerators;

    [ArrayElementTitle("unit")]
    [Tooltip("Enemies that will spawn on specific maps after all other objectives are defeated.")]
    public MapReinforcements[] reinforcements;
    [Serializable]
    public class MapReinforcements
    {
        public int world;
        public StageTypeEnum unit;
    }

    [Tooltip("Determines ratio of seeds to number of tiles, determining seed density and therefore map complexity.")]
    public int tilesPerSeed = 20;

    private MapTerrainGenerator _terrainGenerator = new MapTerrainGenerator();

    /// <summary>
    /// Tiles with no features, keyed by terrain; filled by GenerateFreeTileLists.
    /// </summary>
    private MyDictionary<TerrainEnum, List<Vector2i>> _freeTilesByTerrain = new MyDictionary<TerrainEnum, List<Vector2i>>();
    /// <summary>
    /// Featured tiles, listed once under each of their features, so a tile with two features sits
    /// in two lists.
    /// </summary>
    private MyDictionary<FeatureEnum, List<Vector2i>> _freeTilesByFeature = new MyDictionary<FeatureEnum, List<Vector2i>>();
    /// <summary>
    /// Featured tiles that include a road; city stages are placed only from here.
    /// </summary>
    private List<Vector2i> _freeTilesForCities = new List<Vector2i>();

    private WorldManager _worldManager;
    private StageInfoManager _stageInfoManager;

    protected override void Initialize()
    {
        base.Initialize();

        _worldManager = Managers.World;
        _stageInfoManager = Managers.StageInfo;
    }

    protected override void Start()
    {
        EnsureInitialized();
        _stageInfoManager.EnsureInitialized();

        _mapState.Reset();
        // The same converted values size the grid, so its indices run from 0 to width-1 and from 0
        // to height-1.
        _mapState.mapWidth = (int)mapWidth;
        _mapState.mapHeight = (int)mapHeight;
        _mapState.tiles = new MapTileInfo[(int)mapWidth, (int)mapHeight];
        // y is the middle row by integer division; for example, height 11 gives row 5.
        _mapState.playerPosition = new Vector2i(9, _mapState.mapHeight / 2); // 9 arbitrarily chosen for now

        for (int i = 0; i < reinforcements.Length; i++)
	    {
            // Every entry whose world equals the tier reached is queued in array order, and its
            // stage's resistance points are added. Two entries for one world therefore queue two
            // units.
            if (_gameState.WorldTierReached == reinforcements[i].world)
            {
                _mapState.remainingReinforcements.Enqueue(reinforcements[i].unit);
                _mapState.AddResistancePoints(Managers.StageInfo.GetStage(reinforcements[i].unit).GetResistancePoints());
            }
	    }

        GenerateTerrain();
        GeneratePaths();
        GenerateTileConnections();
        // Must come before GenerateStages: GetSpawnPosition, public on the manager passed to each
        // generator, reads only these lists.
        GenerateFreeTileLists();
        GenerateStages();

        _mapState.giftActiveModule = Managers.StageInfo.ShouldSpawnActiveModule();
        _mapState.isMapGenerated = true;
        _gameState.GetCurrentWorld().revealed = true;
        _gameState.GetCurrentWorld().visited = true;
        _gameState.ResetDeliveryCapsuleState();

        _gameFlowManager.ToConquestMap(StageStateEnum.Normal);
    }

    private void GenerateTerrain()
    {
        _terrainGenerator.GenerateTerrain(tilesPerSeed);
    }

    /// <summary>
    /// Generates all of the paths needed for this world, including roads and rivers. Paths with lower priority (assigned
    /// at the map tile prefab) can override those with higher priority if there's overlap between them
    /// </summary>
    private void GeneratePaths()
    {
        // Path types come from the current world's info and are generated in that order.
        MapPathEnum[] pathTypes = _worldManager.GetWorldInfo().pathTypes;
        for(int i = 0; i < pathTypes.Length; i++)
        {
            GetPathGenerator(pathTypes[i]).Generate();
        }
    }

    private MapPathGenerator GetPathGenerator(MapPathEnum pathType)
    {
        MapPathGenerator pathGenerator = null;
        // Stops at the first generator whose pathType matches; with no match the result is null.
        for (int i = 0; i < pathGenerators.Length && pathGenerator == null; i++)
        {
            if (pathGenerators[i].pathType == pathType)
                pathGenerator = pathGenerators[i];
        }

        return pathGenerator;
    }

    /// <summary>
    /// Links all of the map tiles created so far based on roads, rivers, etc. so they can be navigated / pathed on later
    /// </summary>
    private void GenerateTileConnections()
    {
        // generate connections between tiles
        for (int y = 0; y < _mapState.mapHeight; y++)
        {
            // Each tile is linked only to its left and lower neighbours, so every adjacent pair is
            // visited once. On a 3x2 grid that is 4 horizontal and 3 vertical pairs, 7 in all.
            for (int x = 0; x < _mapState.mapWidth; x++)
            {
                // check to left
                if (x > 0)
                    ConnectTiles(_mapState.tiles[x - 1, y], _mapState.tiles[x, y]);

                // check to down / north
                if (y > 0)
                    ConnectTiles(_mapState.tiles[x, y - 1], _mapState.tiles[x, y]);
            }
        }
    }

    private void ConnectTiles(MapTileInfo tile1, MapTileInfo tile2)
    {
        // Path links come first, one for each path type found on both sides. The terrain links
        // that follow give each direction the navigation type of the tile being entered.
        CheckAndAddConnection(MapPathEnum.Road, tile1, tile2);
        CheckAndAddConnection(MapPathEnum.River, tile1, tile2);

        tile1.AddConnection(tile2, tile2.terrain.GetNavigationType());
        tile2.AddConnection(tile1, tile1.terrain.GetNavigationType());
    }

    private void CheckAndAddConnection(MapPathEnum pathType, MapTileInfo tile1, MapTileInfo tile2)
    {
        if(IsTherePathBetween(pathType, tile1, tile2))
        {
            tile1.AddConnection(tile2, pathType.GetNavigationType());
            tile2.AddConnection(tile1, pathType.GetNavigationType());
        }
    }

    private bool IsTherePathBetween(MapPathEnum pathType, MapTileInfo tile1, MapTileInfo tile2)
    {
        bool tile1HasPath = false;
        bool tile2HasPath = false;

        // ConnectTiles always passes the left or lower tile first. In a shared column, tile1 must
        // have the path leaving Up and tile2 must have it entering Down; otherwise the pair is
        // horizontal and uses Forward and Back.
        if(tile1.position.x == tile2.position.x)
        {
            tile1HasPath = tile1.HasPath(pathType, Direction.Up);
            tile2HasPath = tile2.HasPath(pathType, Direction.Down);
        }
        else
        {
            tile1HasPath = tile1.HasPath(pathType, Direction.Forward);
            tile2HasPath = tile2.HasPath(pathType, Direction.Back);
        }

        // allow rivers to flow into ocean
        if (pathType.Equals(MapPathEnum.River))
        {
            // A river on one side meeting a water tile counts as connected. For example, a water
            // tile1 on the left and a tile2 with a river on its Back side are linked by river.
            if (tile2HasPath && tile1.terrain.Equals(TerrainEnum.Water)) tile1HasPath = true;
            if (tile1HasPath && tile2.terrain.Equals(TerrainEnum.Water)) tile2HasPath = true;
        }

        return tile1HasPath && tile2HasPath;
    }

    /// <summary>
    /// Loop through all tiles that are on the left / right sides. Only save them to lists if they do not have any features
    /// (rivers, cities, etc.)
    /// </summary>
    private void GenerateFreeTileLists()
    {
        // Fill out the dictionaries with info so we don't have to check
        foreach (TerrainEnum terrain in Enum.GetValues(typeof(TerrainEnum)))
        {
            // Undefined and None get no list.
            if (terrain.Equals(TerrainEnum.Undefined) || terrain.Equals(TerrainEnum.None))
                continue;

            _freeTilesByTerrain.Add(terrain, new List<Vector2i>());
        }

        foreach (FeatureEnum feature in Enum.GetValues(typeof(FeatureEnum)))
        {
            _freeTilesByFeature.Add(feature, new List<Vector2i>());
        }

        // parse all tiles and put free ones in the right lists
        for (int x = 13; x < _mapState.mapWidth - 1; x++)
        {
            // Columns before x = 13 and the last column are never scanned, so GetSpawnPosition
            // never offers them.
            for (int y = 0; y < _mapState.mapHeight; y++)
            {
                MapTileInfo tile = _mapState.tiles[x, y];
                HashSet<FeatureEnum> features = tile.features;

                // A featureless tile goes only into its terrain list. A featured tile goes into no
                // terrain list, into every feature list it has, and into the city list when any of
                // its features is a road.
                if (features.Count == 0)
                {
                    _freeTilesByTerrain[tile.terrain].Add(tile.position);
                }
                else
                {
                    bool containsRoad = false;

                    foreach (FeatureEnum type in features)
                    {
                        _freeTilesByFeature[type].Add(tile.position);
                        containsRoad = containsRoad || type.IsRoad();
                    }

                    if (containsRoad) _freeTilesForCities.Add(tile.position);
                }
            }
        }

        // remove map gen "character" tile from free tile lists
        RemoveFreeTile(_mapState.playerPosition);
    }

    private void GenerateStages()
    {
        for (int i = 0; i < stageGenerators.Length; i++)
        {
            stageGenerators[i].GenerateStages(this, _mapState, _stageInfoManager);
        }

        for (int i = 0; i < stageCategoryGenerators.Length; i++)
        {
            stageCategoryGenerators[i].GenerateStages(this, _mapState, _stageInfoManager);
        }
    }

    public bool GetSpawnPosition(StageInfo stage, out Vector2i position)
    {
        position = new Vector2i();
        bool found;

        if (stage.spawnMode == StageInfo.SpawnMode.City)
        {
            // City stages draw only from road tiles and then clear a spacing area around the
            // chosen tile.
            found = _freeTilesForCities.Count > 0;
            if (found)
            {
                position = RandomUtils.RandomElement(_freeTilesForCities);

                RemoveFreeTile(position, true);
            }
        }
        else
        {
            // Build a list of pools of free tiles that the stage can spawn within
            List<List<Vector2i>> relevantTilePools = new List<List<Vector2i>>();
            // Every terrain and feature pool the stage can spawn in is gathered. A tile with
            // several features may therefore be reachable through more than one pool.
            foreach (TerrainEnum terrain in _freeTilesByTerrain.Keys)
            {
                if (stage.CanSpawnIn(terrain))
                {
                    relevantTilePools.Add(_freeTilesByTerrain[terrain]);
                }
            }
            foreach (FeatureEnum feature in _freeTilesByFeature.Keys)
            {
                if (stage.CanSpawnIn(feature))
                {
                    relevantTilePools.Add(_freeTilesByFeature[feature]);
                }
            }

            // See if there are any free tiles available
            found = false;
            // The loop body is empty: it checks pools in order and stops at the first non-empty
            // one. found stays false when every gathered pool is empty or none were gathered.
            for (int i = 0; i < relevantTilePools.Count && !found; found = relevantTilePools[i].Count > 0, i++) ;

            if (found)
            {
                // The chosen tile is then removed from every list.
                position = RandomUtils.RandomElement(relevantTilePools);

                RemoveFreeTile(position);
            }
        }

        return found;
    }

    private void RemoveFreeTile(Vector2i position, bool isCity = false)
    {
        // Removed from every terrain and feature list, since a featured tile can sit in several.
        foreach (List<Vector2i> tiles in _freeTilesByTerrain.Values)
        {
            tiles.Remove(position);
        }

        foreach (List<Vector2i> tiles in _freeTilesByFeature.Values)
        {
            tiles.Remove(position);
        }

        // cities need some spacing
        int citySpacing = isCity ? 4 : 0;
        for (int x = -citySpacing; x <= citySpacing; x++)
        {
            int yMax = citySpacing - Mathf.Abs(x);
            for (int y = -yMax; y <= yMax; y++)
            {
                _freeTilesForCities.Remove(position + new Vector2i(x, y));
            }
        }
    }

    public override bool FadeInto()
    {
        // Both fade switches are off for this scene, unlike the base default of true.
        return false;
    }

    public override bool FadeOutOf()
    {
        return false;
    }
}
