/// <summary>
/// Runs Initialize on the first EnsureInitialized call and skips it on later calls once it has
/// completed.
/// </summary>
public abstract class Initializable {
    private bool _initialized;
    protected abstract void Initialize();

    public void EnsureInitialized() {
        if (!_initialized) {
            Initialize();
            _initialized = true;
        }
    }
}
