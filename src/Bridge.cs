/*
 * Spawns bridge sections and turns off ground focus for the camera. After placement it sorts the
 * sections by x and links each to its right neighbour, forming a left-to-right chain.
 */
using UnityEngine;

public class Bridge : SimpleSpawner
{
    #region Initialization

    protected override void Initialize()
    {
        base.Initialize();
        Managers.Camera.GetTracking().SetFocusOnGround(false);
    }

    protected override void PlaceItems()
    {
        base.PlaceItems();

        _items.Sort(Spawnable.XComparer);
        // Stops one short, so the last section has no next.
        for (int i = 0; i < _items.Count - 1; i++)
        {
            ((BridgeSection)_items[i]).SetNext((BridgeSection)_items[i + 1]);
        }
    }

    #endregion
}
