/// <summary>
/// None is 0, so modules without an animation need no setting.
/// </summary>
public enum ModuleAnimType {
    None,
    Command,
    Throw,
    Dash
}
