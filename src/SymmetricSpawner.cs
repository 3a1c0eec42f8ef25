using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawner that places items randomly but making sure they are symmetrical, natually with the aid of a symmetrical bounder (such as a BoxBounder).
/// </summary>
public class SymmetricSpawner : SimpleSpawner {
    protected BaseBounder _bounder;
    
    /////////////////////////////////////////////////// Methods ///////////////////////////////////////////////////
    
    protected override void Initialize() {
        _bounder = GetComponent<BaseBounder>();
        base.Initialize();
    }

    /// <summary>
    /// Items are placed in the left half of the bounds and then mirrored.
    /// </summary>
    protected override void PlaceItems() {
        EnsureInitialized();
        Bounds fullBounds = _bounder.GetBounds();
        Bounds halfBounds = fullBounds;
        // The half box is the left half: its centre moves left by a quarter of the full width.
        halfBounds.center += Vector3.left * fullBounds.extents.x / 2;
        halfBounds.extents = new Vector2(
            fullBounds.extents.x / 2, fullBounds.extents.y
        );
        _distributor.SetBounds(halfBounds);

        // calculate the placement of elements based on half the bounds
        while (!_isDone) {
            CreateAndPlaceItem();
        }

        // copy half of the placed elements horizontally on the other half 
        // (if any element was placed on both halves, the element is placed on the middle)
        List<Spawnable> tempItems = new List<Spawnable>();
        tempItems.AddRange(_items);
        for (int i = 0; i < tempItems.Count; i++) {
            Spawnable item = tempItems[i];
            // An item crossing the centre line is snapped onto it instead of being mirrored.
            if (item.GetBounds().max.x > fullBounds.center.x) {
                item.SetPosition(new Vector2(
                    fullBounds.center.x,
                    item.GetPosition().y
                ));
            } else {
                Spawnable twin = Managers.Pool.PopFromPool<Spawnable>((Spawnable)item.Prefab, transform);
                // The mirror is around local x = 0, so the spawner's origin must lie on the
                // bounds' centre line.
                twin.transform.localPosition = new Vector2(
                    -item.transform.localPosition.x,
                    item.transform.localPosition.y
                );
                // Twin names only change in the editor.
                if (Managers.Debug.IsEditor()) {
                    twin.name = item.name + " Twin";
                }
                twin.Spawn(SpawnCauseEnum.Spawnable_Spawner);
                _items.Add(twin);
            }
        }
    }
}
