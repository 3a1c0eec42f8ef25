/// <summary>
/// Hand is 0, the value an unset field has.
/// </summary>
public enum ModuleAnchorType {
    Hand,
    Eye
}
