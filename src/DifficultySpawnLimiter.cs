/// <summary>
/// Spawn limiter determined by max number of elements based on the game's difficulty.
/// </summary>
public class DifficultySpawnLimiter : SafeBehaviour, ISpawnLimiter {
    public DiffInt maxElements;

    int _numElements;

    /////////////////////////////////////////////////// Methods ///////////////////////////////////////////////////
    
    public void AddElement() {
        _numElements++;
    }

    public bool IsDone() {
        EnsureInitialized();
        // DiffInt is compared as an int here, so its value for the current difficulty sets the
        // cap.
        return _numElements >= maxElements;
    }
}
