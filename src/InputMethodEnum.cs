/// <summary>
/// None, Undefined, Unknown and TouchScreen are one value with several names: AllInputs makes a PlayerInput for
/// every other value, and Next() from Keyboard walks the gamepads before it wraps to None.
/// </summary>
public enum InputMethodEnum {
    None = 0,
    Undefined = None,
    Unknown = None,
    TouchScreen = None,
    Keyboard,
    Gamepad1,
    Gamepad2,
    Gamepad3,
    Gamepad4
}
