/// <summary>
/// A control part that reports its priority, its readiness, and whether it runs physics updates.
/// </summary>
public interface IActorControlComponent {
    int GetPriority();
    bool IsInitialized();
    bool DoPhysicsUpdate();
}
