/*
 * Pooled segment that forwards an orientation vector to its orientable.
 */
using UnityEngine;

public class ElectricitySpriteSegment : PoolObject {
    public BaseOrientable orientable;

    public void SetOrientation(Vector2 orientation) {
        orientable.SetOrientation(orientation);
    }
}
