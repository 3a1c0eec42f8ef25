/*
 * Builds and maintains the scene sprites for the map held in the shared map state. Each tile gets
 * one pooled terrain sprite with pooled path sprites attached, and each stage gets one pooled
 * sprite keyed by the stage object. Initialize caches the managers and fills a terrain-type lookup
 * from the inspector array. CreateTerrainVisuals must run before CreateMapTile or UpdateFogOfWar,
 * since both index the tile sprite grid it allocates. Movement runs in three phases,
 * StartMovement, repeated MovementStepFrame and EndMovement, and applies only to stages flagged as
 * moving; the planetary shield receives the same frame factor.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapRenderer : SafeBehaviour, OffscreenRadar.IObjectiveSupplier
{
    /// <summary>
    /// Terrain prefab lookup, filled in Initialize from terrainTiles and read by CreateMapTile and
    /// PreloadTerrain.
    /// </summary>
    private MyDictionary<TerrainEnum, MapTerrainSprite> _tileDict = new MyDictionary<TerrainEnum, MapTerrainSprite>();
    /// <summary>
    /// Only stages that received a sprite from CreateStageSprite have an entry here; RemoveSprite
    /// and UnlinkSprite drop entries.
    /// </summary>
    private MyDictionary<MapStage, MapActorSprite> _stageSprites = new MyDictionary<MapStage, MapActorSprite>();
    public MapTerrainSprite[] terrainTiles;
    public MapPathSprite[] pathTiles;
    public MapPathSprite bridgeTile;
    public Transform terrainContainer;
    public Transform pathContainer;
    public Transform stageContainer;
    public PlanetaryShield planetaryShield;
    public OffscreenRadar offscreenRadarPrefab;
    public MapAwarenessIndicator awarenessIndicatorPrefab;

        GameState _state;
        MapState _mapState;
        PoolManager _pool;
        StageInfoManager _stageInfoManager;
        /// <summary>
        /// Tile sprite grid indexed [x, y]. CreateTerrainVisuals sizes it from the map width and
        /// height, and CreateMapTile replaces its entries one at a time.
        /// </summary>
        MapTerrainSprite[,] _tileSprites;
        /// <summary>
        /// Set once the terrain grid exists; UpdateMapVisuals does nothing until then.
        /// </summary>
        bool _visualsCreated;
        List<IObjective> _objectives = new List<IObjective>();
        /// <summary>
        /// Resolves the shared managers and shows the shield to match the map state. It then
        /// preloads each terrain prefab into the pool, registers it under its terrain type, and
        /// finally preloads the stage sprites.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            _state = Managers.GameState;
            _mapState = Managers.MapState;
            _pool = Managers.Pool;
            _stageInfoManager = Managers.StageInfo;

            planetaryShield.SetGameObjectActive(_mapState.isShieldActive);

            for (int i = 0; i < terrainTiles.Length; i++)
            {
                terrainTiles[i].EnsurePreloaded(_pool);
                _tileDict.Add(terrainTiles[i].terrainType, terrainTiles[i]);
            }
            _stageInfoManager.PreloadStageSprites();
        }

        /// <summary>
        /// Allocates a fresh grid and builds every tile row by row. The new grid holds only nulls,
        /// so CreateMapTile has nothing to remove on this pass.
        /// </summary>
        public void CreateTerrainVisuals()
        {
            EnsureInitialized();
            _tileSprites = new MapTerrainSprite[_mapState.mapWidth, _mapState.mapHeight];
            for (int y = 0; y < _mapState.mapHeight; y++)
            {
                for (int x = 0; x < _mapState.mapWidth; x++)
                {
                    CreateMapTile(x, y);
                }
            }
            _visualsCreated = true;
        }

        /// <summary>
        /// Rebuilds one tile. Any existing sprite is removed first, and MapTerrainSprite.Remove
        /// takes its path sprites with it. A pooled sprite for the tile's terrain is then placed,
        /// layered by its row, given its paths and given the tile's visibility.
        /// </summary>
        public void CreateMapTile(int x, int y)
        {
            if (_tileSprites[x, y] != null)
            {
                _tileSprites[x, y].Remove(RemoveReasonEnum.Reinitialization);
                _tileSprites[x, y] = null;
            }

            MapTileInfo tileInfo = _mapState.tiles[x, y];
            MapTerrainSprite tilePrefab = _tileDict[tileInfo.terrain];
            Vector2 screenPosition = MapUtils.MapToScenePosition(tileInfo.position);

            MapTerrainSprite tileSprite = _pool.PopFromPool (tilePrefab, terrainContainer);
            tileSprite.SetPosition (screenPosition);
            // Depth comes from the row: MapSprite.UpdateZ sets Z to -y, so a tile in row 3 sits at
            // Z -3.
            tileSprite.UpdateZ(y);
            
            CreateTilePathVisuals (tileInfo, screenPosition, tileSprite);
            // Visibility is applied after the paths are attached, so
            // MapTerrainSprite.SetVisibility also reaches the new path sprites.
            tileSprite.SetVisibility(tileInfo.visibility);
            _tileSprites[x, y] = tileSprite;
        }

        /// <summary>
        /// Creates a sprite for every stage in the map state. It then instantiates an offscreen
        /// radar under the canvas that pulls its objectives from this renderer; each call creates
        /// another radar.
        /// </summary>
        public void CreateStageVisuals()
        {
            foreach (MapStage stage in _mapState.stages)
            {
                CreateStageSprite (stage);
            }
            OffscreenRadar offscreenRadar = Instantiate(offscreenRadarPrefab, Managers.Canvas.transform);
            offscreenRadar.SetObjectiveSupplier(this);
        }

        /// <summary>
        /// Uses the normal prefab for active stages and the destroyed prefab for Destroyed or
        /// Exploding ones. With no prefab the stage gets no sprite and null is returned.
        /// stateChanged is cleared in both cases, so UpdateStageVisuals will not rebuild the sprite
        /// again until SetState runs.
        /// </summary>
        public MapActorSprite CreateStageSprite(MapStage mapStage)
        {
            StageInfo stageInfo = _stageInfoManager.GetStage(mapStage.type);
            Vector2 screenPosition = MapUtils.MapToScenePosition(mapStage.position);

            MapActorSprite spritePrefab;
            if (mapStage.IsActiveState())
            {
                spritePrefab = stageInfo.normalSpritePrefab;
            }
            else
            {
                spritePrefab = stageInfo.destroyedSpritePrefab;
            }

            MapActorSprite spriteInstance = null;
            if (spritePrefab != null)
            {
                spriteInstance = _pool.PopFromPool(spritePrefab, stageContainer);
                spriteInstance.SetPosition(screenPosition);
            }

            mapStage.stateChanged = false;
            if (spriteInstance != null)
            {
                _stageSprites.Add(mapStage, spriteInstance);
                // Z comes from the stage's map row, matching the terrain tiles on the same row.
                spriteInstance.UpdateZ(mapStage.position.y);
            }
    
            return spriteInstance;
        }

        /// <summary>
        /// Adds one pooled path sprite per direction of each path type on the tile, all at the
        /// tile's position and row depth. Each is attached to the tile sprite so it follows that
        /// sprite's visibility and removal.
        /// </summary>
        private void CreateTilePathVisuals(MapTileInfo tile, Vector2 screenPosition, MapTerrainSprite tileSprite)
        {
            foreach (MapPathEnum pathType in tile.paths.Keys)
            {
                List<DualDirection> directions = tile.paths[pathType];
                for (int i = 0; i < directions.Count; i++)
                {
                    // i == 0 marks the first direction of this path type, which is the only one
                    // that may become a bridge.
                    MapPathSprite pathTilePrefab = GetPathTilePrefab(pathType, tile, i == 0);
                    MapPathSprite pathSprite = _pool.PopFromPool(pathTilePrefab, pathContainer);
                    pathSprite.SetPosition (screenPosition);
                    pathSprite.SetDirection (directions[i]);
                    pathSprite.UpdateZ(tile.position.y);
                    
                    tileSprite.AddPathSprite(pathSprite);
                }
            }
        }

        /*
            Gets the path display prefab for the given pathEnum. If the tile should use a
            Bridge type tile, the bridgeTile prefab is returned instead.
         */
        private MapPathSprite GetPathTilePrefab(MapPathEnum pathType, MapTileInfo tileInfo, bool isFirstPathOfType)
        {
            MapPathSprite result = null;

            if (ShouldUseBridgeTile(pathType, tileInfo, isFirstPathOfType))
            {
                result = bridgeTile;
            }
            else
            {
                // The first prefab whose pathType matches wins; if none matches, result stays
                // null.
                for (int i = 0; i < pathTiles.Length && result == null; i++)
                {
                    if (pathTiles[i].pathType == pathType)
                    {
                        result = pathTiles[i];
                    }
                }
            }
            return result;
        }

        /*
            Only the first path of each type should be displaying the bridge
            tile instead of the road tile. If this is that first road path and
            it's on a WHITE square of a non-land tile (Sea index), use the bridge tile.
         */
        private bool ShouldUseBridgeTile(MapPathEnum pathType, MapTileInfo tileInfo, bool isFirstPathOfType)
        {
            return isFirstPathOfType &&
                    pathType.Equals(MapPathEnum.Road) &&
                    !tileInfo.terrain.IsLand() &&
                    IsCheckersWhite(tileInfo.position);
        }

        private bool IsCheckersWhite(Vector2i position)
        {
            // Checkerboard parity: (2,4) sums to 6, which is even, so the square is white, while
            // (2,3) sums to 5 and is black. A negative odd sum gives -1 in C#, which is still not
            // 0, so it also counts as black.
            return ((position.x + position.y) % 2) == 0;
        }

        public List<IObjective> GetObjectives()
        {
            return _objectives;
        }

        #region Handling Map State changes
        /// <summary>
        /// Removes the stage's sprite with the Destroyed reason and forgets it; a stage with no
        /// sprite is ignored.
        /// </summary>
        public void RemoveSprite(MapStage stage)
        {
            if (_stageSprites.ContainsKey(stage))
            {
                _stageSprites[stage].Remove(RemoveReasonEnum.Destroyed);
                _stageSprites.Remove(stage);
            }
        }

        /// <summary>
        /// Forgets the stage's sprite without calling Remove on it, so the sprite object itself is
        /// left as it is.
        /// </summary>
        public void UnlinkSprite(MapStage stage)
        {
            if (_stageSprites.ContainsKey(stage))
            {
                _stageSprites.Remove(stage);
            }
        }

        /// <summary>
        /// Starts each moving stage's sprite toward the scene position of the map position that the
        /// movement step has already written into the stage.
        /// </summary>
        public void StartMovement()
        {
            foreach (MapStage mapStage in _stageSprites.Keys)
            {
                if (mapStage.isMoving)
                {
                    _stageSprites[mapStage].InitMovement(MapUtils.MapToScenePosition(mapStage.position));
                }
            }
        }

        public void MovementStepFrame (float factor)
        {
            foreach (MapStage mapStage in _stageSprites.Keys)
            {
                if (mapStage.isMoving)
                {
                    _stageSprites[mapStage].MovementFrame(factor);
                }
            }
            planetaryShield.MovementStepFrame(factor);
        }

        /// <summary>
        /// Clears isMoving on each moving stage as its sprite finishes, so a later StartMovement
        /// only picks up stages that moved again.
        /// </summary>
        public void EndMovement()
        {
            foreach (MapStage mapStage in _stageSprites.Keys)
            {
                if (mapStage.isMoving)
                {
                    mapStage.isMoving = false;
                    _stageSprites[mapStage].EndMovement();
                }
            }
            planetaryShield.EndMovement();
        }

        public void UpdateAwarenessIndicators()
        {
            for (int i = 0; i < _mapState.stages.Count; i++)
            {
                _stageSprites[_mapState.stages[i]].SetAwareness(_mapState.stages[i].playerAwareness);
            }
        }

        /// <summary>
        /// Rebuilds every stage sprite whose state changed, then reapplies fog to all tiles and
        /// stages.
        /// </summary>
        public void UpdateMapVisuals()
        {
            if (_visualsCreated)
            {
                foreach (MapStage stage in _mapState.stages)
                {
                    UpdateStageVisuals(stage);
                }
                UpdateFogOfWar();
            }
        }

        /// <summary>
        /// Rebuilds a changed stage's sprite from scratch, choosing between the normal and
        /// destroyed prefab again. Fog is then reapplied so the new sprite takes the visibility of
        /// its tile.
        /// </summary>
        public void UpdateStageVisuals(MapStage stage)
        {
            if (stage.stateChanged)
            {
                RemoveSprite(stage);
                CreateStageSprite (stage);
                UpdateFogOfWar();
            }
        }

        /// <summary>
        /// Copies each tile's visibility to its sprite, then gives each stage sprite the visibility
        /// of the tile under the stage. It fires the map-enemies tutorial condition when at least
        /// one stage sprite ends up Visible.
        /// </summary>
        public void UpdateFogOfWar()
        {
            var visibility = MapVisibilityEnum.Invisible;
            var checkPosition = Vector2i.zero;
            for (int x = 0; x < _mapState.mapWidth; x++)
            {
                for (int y = 0; y < _mapState.mapHeight; y++)
                {
                    visibility = _mapState.tiles[x, y].visibility;
                    _tileSprites[x, y].SetVisibility(visibility);
                }
            }

            MapActorSprite sprite;
            var enemyVisible = false;
            for (int i = 0; i < _mapState.stages.Count; i++)
            {
                if (_stageSprites.TryGetValue (_mapState.stages[i], out sprite))
                {
                    checkPosition = _mapState.stages[i].position;
                    visibility = _mapState.tiles[checkPosition.x,checkPosition.y].visibility;
                    // On a fogged tile, a stage that can still move is hidden, while static or
                    // destroyed stages stay drawn as fogged.
                    if (visibility == MapVisibilityEnum.Fogged && _mapState.stages[i].CanMove())
                    {
                        visibility = MapVisibilityEnum.Invisible;
                    }
                    sprite.SetVisibility(visibility);

                    // Accumulates across all stages, so a single visible stage is enough.
                    enemyVisible |= visibility == MapVisibilityEnum.Visible;
                }
            }
            if (enemyVisible)
            {
                Managers.Tutorial.OnTutorialCondition(TutorialType.MapEnemies);
            }
        }
        #endregion

        /// <summary>
        /// Returns the stage's sprite as its base MapSprite type.
        /// </summary>
        public MapSprite GetMapSprite (MapStage stage)
        {
            return _stageSprites[stage];
        }

        /// <summary>
        /// Makes sure the lookup is filled before preloading extra copies of one terrain prefab
        /// into the given pool.
        /// </summary>
        public void PreloadTerrain (PoolManager pool, TerrainEnum terrain, int amount)
        {
            EnsureInitialized();
            _tileDict[terrain].EnsurePreloaded(pool, amount);
        }
}
