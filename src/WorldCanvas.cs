/*
 * Scales the canvas to a tenth and refreshes its depth on initialization.
 */
using UnityEngine;

public class WorldCanvas : BaseManager
{
    protected override void Initialize()
    {
        base.Initialize();
        transform.SetScale(0.1f);
        GetComponent<Canvas>().UpdateZ();
    }
}
