/// <summary>
/// Contract for an action: preload pooled resources, decide and perform, shoot, and report child
/// endings to a parent action.
/// </summary>
public interface IAction {

    void EnsurePreloaded(PoolManager pool, int instances = -1);
    bool ShouldPerform();
    void Perform();
    void Shoot(int angle, bool freeShot = false);
    IAction GetParentAction();
    void OnChildEnded(IAction child, bool cancelled);
    void OnGroundedChange(bool grounded, bool react);
}
