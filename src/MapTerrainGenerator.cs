/*
 * Fills the map state's tile grid with terrain as a nearest-seed partition. Seeds of random types
 * are scattered over the map, each tile takes the type of its closest seed, and a final pass turns
 * desert next to water into beach. The first seed is a land type placed at the player's position,
 * so the player's tile starts as land before that pass. Initialization is ensured before the
 * managers are used.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapTerrainGenerator : Initializable
{
    private GameState _gameState;
    private MapState _mapState;
    private WorldManager _worldManager;
    private StageInfoManager _stageInfoManager;

    protected override void Initialize()
    {
        _gameState = Managers.GameState;
        _mapState = Managers.MapState;
        _worldManager = Managers.World;
        _stageInfoManager = Managers.StageInfo;
    }

    public void GenerateTerrain (int tilesPerSeed)
    {
        EnsureInitialized();
        TerrainEnum[] terrainTypes = _worldManager.GetTileTypes (_gameState.GetCurrentWorld().type);
        List<TerrainEnum> landTypes = new List<TerrainEnum>();
        for (int i = 0; i < terrainTypes.Length; i++)
        {
            if (terrainTypes[i].IsLand())
            {
                landTypes.Add(terrainTypes[i]);
            }
        }

        // Seed count is the tile count divided by tilesPerSeed, using integer division: a 20 by 15
        // map with 10 tiles per seed gets 30 seeds. The starting seed counts toward this total,
        // and it always exists, even when the quotient is 0 or 1.
        int tileNumber = _mapState.mapWidth * _mapState.mapHeight / tilesPerSeed;
        List<MapTileSeed> seeds = new List<MapTileSeed>();
        seeds.Add(new MapTileSeed(landTypes.RandomElement(), _mapState.playerPosition));
        while (seeds.Count < tileNumber)
        {
            // Random positions may repeat or coincide with the player's position; GetClosestSeed
            // then keeps the earlier seed.
            seeds.Add(new MapTileSeed(terrainTypes.RandomElement(), _mapState.GetRandomTilePosition()));
        }


        // Every tile starts Invisible unless the fog-of-war debug flag makes them all Visible.
        MapVisibilityEnum visibility = Managers.Debug.GetFlag(DebugFlagEnum.DisableFogOfWar) ?
                                MapVisibilityEnum.Visible : MapVisibilityEnum.Invisible;
        for (int y = 0; y < _mapState.mapHeight; y++)
        {
            for (int x = 0; x < _mapState.mapWidth; x++)
            {
                Vector2i position = new Vector2i (x, y);

                MapTileSeed seed = GetClosestSeed (seeds, position);
                _mapState.tiles[x, y] = new MapTileInfo (position, seed.type, visibility);
            }
        }

        ReplaceTerrain();
    }

    private MapTileSeed GetClosestSeed (List<MapTileSeed> seeds, Vector2i position)
    {
        float minDistance = float.MaxValue;
        MapTileSeed bestSeed = null;
        for (int i = 0; i < seeds.Count; i++)
        {
            // The strict < keeps the first of several equally close seeds.
            float distance = Vector2i.Distance (seeds[i].position, position);
            if (distance < minDistance)
            {
                minDistance = distance;
                bestSeed = seeds[i];
            }
        }
        return bestSeed;
    }

    /// <summary>
    /// Changes tiles in place row by row. Only desert becomes beach, and only water neighbours are
    /// tested, so the visiting order does not change the result.
    /// </summary>
    public void ReplaceTerrain()
    {
        for (int y = 0; y < _mapState.mapHeight; y++)
        {
            for (int x = 0; x < _mapState.mapWidth; x++)
            {
                ReplaceTerrain (_mapState.tiles[x, y]);
            }
        }
    }

    private void ReplaceTerrain (MapTileInfo tile)
    {
        if (tile.terrain == TerrainEnum.Desert && HasAdjacentTerrain (tile.position.x, tile.position.y, TerrainEnum.Water))
        {
            tile.terrain = TerrainEnum.Beach;
        }
    }

    /// <summary>
    /// Checks the four orthogonal neighbours; a neighbour outside the map never matches.
    /// </summary>
    private bool HasAdjacentTerrain (int x, int y, TerrainEnum terrain)
    {
        return IsTerrain (x - 1, y, terrain) || IsTerrain (x + 1, y, terrain)
                || IsTerrain (x, y - 1, terrain) || IsTerrain (x, y + 1, terrain);
    }

    private bool IsTerrain (int x, int y, TerrainEnum terrain)
    {
        bool result = false;
        if (_mapState.IsWithinMap (x, y))
        {
            result = _mapState.tiles[x, y].terrain == terrain;
        }
        return result;
    }
}
