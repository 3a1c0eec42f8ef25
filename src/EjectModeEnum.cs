/// <summary>
/// Eject modes: none, eject, or arrival.
/// </summary>
public enum EjectModeEnum {
    None, Eject, Arrival
}
