/// <summary>
/// How input prompts are shown, stored per input method as an int setting: the defaults are 200
/// (Inputs_Autodetect) for gamepads and 205 (Inputs_Keyboard) for the keyboard. Inputs_Gamepad is
/// another name for Inputs_Keyboard, the keyboard's non-Actions mode. InputDisplayModeCommand cycles
/// through the values in this order.
/// </summary>
public enum InputDisplayModeEnum {
    Actions = 100,
    Inputs_Autodetect = 200,
    Inputs_XBox = 201,
    Inputs_PS4 = 202,
    Inputs_Nintendo = 203,
    Inputs_Keyboard = 205,
    Inputs_Gamepad = Inputs_Keyboard
}
