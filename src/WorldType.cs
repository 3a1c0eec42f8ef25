/// <summary>
/// None is another name for Undefined: every other value is a real world type (WorldSequenceGenerator,
/// localized world names).
/// </summary>
public enum WorldType {
    Undefined = 0,
    None = Undefined,
    Eden,
    Ice,
    Desert,
    Lava
}
