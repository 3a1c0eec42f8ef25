/*
 * Defines one map stage type: scene, spawn mode, map sprites and spawn frequency. Each spawn check
 * reduces a terrain or feature to a navigation type and tests it against the spawn mode. The check
 * for a whole tile also needs every in-map tile the stage would occupy to be free of other stages,
 * facilities included. GetForegroundUsability rates a scene foreground's terrains and features.
 * Subclasses override it along with navigation, movement and banning.
 */
using UnityEngine;

public abstract class StageInfo : SafeBehaviour
{
    public enum SpawnMode
    {
        Undefined,
        Any = 100,
        NonLava = 200,
        AnyGround = 300,
        EasyGround = 310,
        Water = 400,
        Road = 500,
        City = 510
    }

    private static readonly Vector2i[] DefaultOccupiedOffsets = new Vector2i[1] { Vector2i.zero };

    /// <summary>
    /// ExitSpaceship covers its own tile plus the Vector2i.left and Vector2i.right neighbours;
    /// every other type covers one tile.
    /// </summary>
    private static readonly Vector2i[] SpaceshipOccupiedOffsets = new Vector2i[3]
    {
        Vector2i.zero,
        Vector2i.left,
        Vector2i.right
    };

    [Header("General")]
    public StageTypeEnum type;

    public StageCategoryEnum category;

    [Header("Scene")]
    public Scene scene;

    public FeatureEnum forceForegroundFeature;

    [Header("Map Spawning")]
    [Tooltip("What types of tile can this stage spawn on the map.")]
    public SpawnMode spawnMode;

    [Header("Map Sprites")]
    public MapActorSprite normalSpritePrefab;

    public MapActorSprite destroyedSpritePrefab;

    [Tooltip("Relative spawn frequency of this stage (with 1 being average).")]
    public float randomFrequency = 1f;

    public void EnsurePreloaded(PoolManager pool)
    {
        if (normalSpritePrefab != null)
        {
            normalSpritePrefab.EnsurePreloaded(pool);
        }
        if (destroyedSpritePrefab != null)
        {
            destroyedSpritePrefab.EnsurePreloaded(pool);
        }
    }

    /// <summary>
    /// The terrain is tried first and the features only if it fails. Offsets that fall outside the
    /// map are skipped rather than rejected, so a spaceship at the map edge is checked on its
    /// in-map tiles only.
    /// </summary>
    public bool CanSpawnIn(MapState mapState, MapTileInfo tile)
    {
        bool canSpawn = CanSpawnIn(tile.terrain);
        if (!canSpawn)
        {
            var features = tile.features;
            foreach (FeatureEnum feature in features)
            {
                if (CanSpawnIn(feature))
                {
                    canSpawn = true;
                }
            }
        }
        if (canSpawn)
        {
            Vector2i[] occupiedOffsets = GetOccupiedOffsets();
            for (int j = 0; j < occupiedOffsets.Length && canSpawn; j++)
            {
                Vector2i position = tile.position + occupiedOffsets[j];
                if (mapState.IsWithinMap(position))
                {
                    canSpawn = canSpawn && mapState.IsFreeTile(position, false, true);
                }
            }
        }
        return canSpawn;
    }

    public bool CanSpawnIn(TerrainEnum terrain)
    {
        // Passing FeatureEnum.Undefined means the City mode never accepts a bare terrain.
        return CanSpawnIn(terrain.GetNavigationType(), FeatureEnum.Undefined);
    }

    public bool CanSpawnIn(FeatureEnum feature)
    {
        return CanSpawnIn(feature.GetNavigationType(), feature);
    }

    private bool CanSpawnIn(MapNavEnum navType, FeatureEnum feature)
    {
        bool result;
        switch (spawnMode)
        {
            case SpawnMode.Any:
                result = true;
                break;
            case SpawnMode.NonLava:
                result = navType != MapNavEnum.Lava;
                break;
            case SpawnMode.AnyGround:
                result = ((navType == MapNavEnum.Default || navType == MapNavEnum.HardTerrain) || navType == MapNavEnum.Road);
                break;
            case SpawnMode.EasyGround:
                result = ((navType == MapNavEnum.Default) || navType == MapNavEnum.Road);
                break;
            case SpawnMode.Water:
                result = (navType == MapNavEnum.Water);
                break;
            case SpawnMode.Road:
                result = (navType == MapNavEnum.Road);
                break;
            case SpawnMode.City:
                result = (feature == FeatureEnum.City);
                break;
            // Undefined or any unlisted mode logs an error and refuses the spawn.
            default:
                Log.Err("Unknown spawn mode: " + spawnMode.ToString() + " for stage " + base.name);
                result = false;
                break;
        }
        return result;
    }

    public Vector2i[] GetOccupiedOffsets()
    {
        Vector2i[] result;
        if (type == StageTypeEnum.ExitSpaceship)
        {
            result = SpaceshipOccupiedOffsets;
        }
        else
        {
            result = DefaultOccupiedOffsets;
        }
        return result;
    }

    public virtual MapNavInfo GetNavInfo()
    {
        return new MapNavInfo();
    }

    public virtual bool CanMove()
    {
        return false;
    }

    protected virtual bool IsTraversable(MapNavEnum navigation)
    {
        return false;
    }

    public virtual bool IsStageBanned(StageTypeEnum[] bannedStages)
    {
        return System.Linq.Enumerable.Contains(bannedStages, type);
    }

    public bool CanUseForeground(SceneComponent foreground)
    {
        // Needs a rating strictly above TerrainMatch, so a match on terrain alone is not enough.
        return GetForegroundUsability(foreground.terrainTypes, foreground.featureTypes) > TerrainUsabilityEnum.TerrainMatch;
    }

    public virtual TerrainUsabilityEnum GetForegroundUsability(TerrainEnum[] terrains, FeatureEnum[] features)
    {
        TerrainUsabilityEnum result;
        // A forced feature decides alone: the foreground is Preferred if it has that feature and
        // Banned otherwise.
        if (forceForegroundFeature != FeatureEnum.Undefined)
        {
            result = ((!System.Linq.Enumerable.Contains(features, forceForegroundFeature)) ? TerrainUsabilityEnum.Banned : TerrainUsabilityEnum.Preferred);
        }
        else
        {
            result = TerrainUsabilityEnum.NoMatch;
            for (int i = 0; i < features.Length && result < TerrainUsabilityEnum.Preferred; i++)
            {
                if (CanSpawnIn(features[i]))
                {
                    result = TerrainUsabilityEnum.FeatureMatch;
                }
            }
            // Terrains are checked only while no feature has matched, so a feature match is never
            // lowered to TerrainMatch.
            for (int j = 0; j < terrains.Length && result < TerrainUsabilityEnum.FeatureMatch; j++)
            {
                if (CanSpawnIn(terrains[j]))
                {
                    result = TerrainUsabilityEnum.TerrainMatch;
                }
            }
        }
        return result;
    }

    public virtual int GetResistancePoints()
    {
        return 0;
    }
}
