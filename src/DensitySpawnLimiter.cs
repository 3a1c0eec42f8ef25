using UnityEngine;

/// <summary>
/// Spawn limiter determined by a target element density multiplied by the spawner area.
/// </summary>
public class DensitySpawnLimiter : SafeBehaviour, ISpawnLimiter {
    public float density;

    int _maxElements;
    int _numElements;

    /////////////////////////////////////////////////// Methods ///////////////////////////////////////////////////
    
    protected override void Initialize() {
        base.Initialize();

        // Requires a BaseBounder on the same object. The area is width times height, truncated:
        // 10x4 at density 0.3 gives 12 elements.
        Bounds bounds = GetComponent<BaseBounder>().GetBounds();
        float area = bounds.size.x * bounds.size.y;
        _maxElements = (int) (area * density);
    }

    public void AddElement() {
        _numElements++;
    }

    public bool IsDone() {
        // IsDone may be asked before Initialize ran, so the maximum is computed on demand.
        EnsureInitialized();
        return _numElements >= _maxElements;
    }
}
