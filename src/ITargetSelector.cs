/// <summary>
/// Picks targets; the one with the highest priority is used.
/// </summary>
public interface ITargetSelector {
    int GetPriority();
    bool Retarget();
}
