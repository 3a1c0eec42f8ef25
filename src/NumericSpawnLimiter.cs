/// <summary>
/// Spawn limiter determined by a fixed max number of elements.
/// </summary>
public class NumericSpawnLimiter : SafeBehaviour, ISpawnLimiter {
    public int maxElements;

    int _numElements;

    /////////////////////////////////////////////////// Methods ///////////////////////////////////////////////////
    
    public void AddElement() {
        _numElements++;
    }

    public bool IsDone() {
        // A maxElements of zero or less makes the limiter done before any element is placed.
        return _numElements >= maxElements;
    }
}
