/// <summary>
/// Tells a spawner when to stop placing elements.
/// </summary>
public interface ISpawnLimiter {
    void AddElement();
    bool IsDone();
}
