/*
 * Turns inspector layer masks into layer indices and provides static bit helpers for Physics2D
 * layer collisions. Initialize caches the ground layers and one projectile layer per faction, and
 * the getters return those cached values.
 */
using System.Collections.Generic;
using UnityEngine;

public class LayerManager : BaseManager
{
    public const int MaxLayers = 32;

    [System.Serializable]
    public class ProjectileLayerMask
    {
        public FactionEnum faction;
        public LayerMask layerMask;
    }

    [Header("Layers")]
    public LayerMask platformGroundableLayerMask;
    public LayerMask terrainGroundableLayerMask;
    public LayerMask terrainLayerMask;
    public LayerMask terrainAndSpawnPlatformLayerMask;
    public LayerMask shadowSurfaceLayerMask;

    [Header("Projectile Layers")]
    public ProjectileLayerMask[] projectileLayerMasks;

    [Header("Sorting Layers")]
    [SortingLayer]
    public string mapAirborneSortingLayer;
    [SortingLayer]
    public string foregroundExplosionSortingLayer;
    [SortingLayer]
    public string backgroundExplosionSortingLayer;

    private int _platformGroundableLayer;
    private int _terrainGroundableLayer;
    private Dictionary<FactionEnum, int> _projectileLayers = new Dictionary<FactionEnum, int>();

    protected override void Initialize()
    {
        base.Initialize();

        this._platformGroundableLayer = GetLayerFromMask(this.platformGroundableLayerMask);
        this._terrainGroundableLayer = GetLayerFromMask(this.terrainGroundableLayerMask);

        for (int i = 0; i < this.projectileLayerMasks.Length; ++i)
        {
            // Dictionary.Add throws on a repeated faction, so each faction may appear only once in
            // projectileLayerMasks.
            this._projectileLayers.Add(this.projectileLayerMasks[i].faction, GetLayerFromMask(this.projectileLayerMasks[i].layerMask));
        }
    }

    public int GetPlatformGroundableLayer()
    {
        return this._platformGroundableLayer;
    }

    public int GetTerrainGroundableLayer()
    {
        return this._terrainGroundableLayer;
    }

    public static int GetLayerFromMask(LayerMask mask)
    {
        // Log base 2, truncated to an int, gives the highest set bit: mask 256 gives layer 8, and
        // mask 768 (layers 8 and 9) gives 9.
        return (int)Mathf.Log(mask.value, 2);
    }

    public static bool MaskContains(int mask, int layer)
    {
        // Tests the bit 1 << layer, so layer 3 checks the value 8.
        return (mask & (1 << layer)) != 0;
    }

    public static int GetCollisionMask(int layer)
    {
        int result = 0;
        for (int i = 0; i < LayerManager.MaxLayers; ++i)
        {
            bool collide = !Physics2D.GetIgnoreLayerCollision(layer, i);
            if (collide)
            {
                // Each layer adds a distinct bit, so the sum equals a bitwise OR of every layer
                // that Physics2D lets collide with the given layer.
                result += (1 << i);
            }
        }
        return result;
    }

    public static void EnableCollision(int targetLayer, LayerMask layerMask, bool enable)
    {
        int layer = 0;
        int auxMask = layerMask.value;
        // Shifts the mask right one bit per layer: a mask of 5 changes collision with layers 0 and
        // 2.
        while (auxMask > 0)
        {
            if ((auxMask & 1) != 0)
            {
                Physics2D.IgnoreLayerCollision(targetLayer, layer, !enable);
            }
            auxMask >>= 1;
            layer += 1;
        }
    }

    public int GetProjectileLayer(FactionEnum faction)
    {
        EnsureInitialized();
        // A faction missing from projectileLayerMasks makes the indexer throw
        // KeyNotFoundException.
        return this._projectileLayers[faction];
    }
}
