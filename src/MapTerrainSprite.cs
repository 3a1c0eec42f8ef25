/*
 * Terrain tile sprite that owns the path sprites placed on its tile. The list is emptied each time
 * the sprite is popped from the pool. The paths receive the same visibility whenever it changes
 * and are removed before the tile itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapTerrainSprite : MapSprite
{
    public TerrainEnum terrainType;

    private List<MapPathSprite> _pathSprites = new List<MapPathSprite>();

    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);

        // Pooled instances are reused, so paths listed during an earlier use are dropped here.
        _pathSprites.Clear();
    }

    public override void SetVisibility(MapVisibilityEnum visibility)
    {
        base.SetVisibility(visibility);
        for (int i = 0; i < _pathSprites.Count; i++)
        {
            _pathSprites[i].SetVisibility(visibility);
        }
    }

    public void AddPathSprite(MapPathSprite pathSprite)
    {
        _pathSprites.Add (pathSprite);
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        for (int i = 0; i < _pathSprites.Count; i++)
        {
            _pathSprites[i].Remove(reason);
        }
        base.Remove(reason);
    }
}
