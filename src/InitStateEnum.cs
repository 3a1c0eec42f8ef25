/// <summary>
/// Declared in the order of the steps, from Uninitialized through Initializing to Initialized.
/// </summary>
public enum InitStateEnum {
    Uninitialized,
    Initializing,
    Initialized
}
