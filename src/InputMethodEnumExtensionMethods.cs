/*
 * Translates the game's input methods into Rewired terms: a numeric id and a ControllerType.
 * Keyboard is handled apart from the four gamepads.
 */
using UnityEngine;
using Rewired;

internal static class InputMethodEnumExtensionMethods
{
    public static int GetId(this InputMethodEnum method)
    {
        int result = -1;
        // Gamepad1 to Gamepad4 map to 0 to 3 and Keyboard maps to 4. Any other method logs an
        // error and returns -1, so callers must handle -1.
        switch (method)
        {
            case InputMethodEnum.Keyboard:
                result = 4;
                break;
            case InputMethodEnum.Gamepad1:
                result = 0;
                break;
            case InputMethodEnum.Gamepad2:
                result = 1;
                break;
            case InputMethodEnum.Gamepad3:
                result = 2;
                break;
            case InputMethodEnum.Gamepad4:
                result = 3;
                break;
            default:
                Log.Err("No matching ReWired input method for " + method.ToString());
                break;
        }
        return result;
    }

    public static ControllerType GetControllerType(this InputMethodEnum method)
    {
        ControllerType type = ControllerType.Joystick;
        // Only Keyboard yields ControllerType.Keyboard. Every gamepad, and any unrecognised
        // method, gets Joystick.
        switch (method)
        {
            case InputMethodEnum.Keyboard:
                type = ControllerType.Keyboard;
                break;
            default:
                break;
        }
        return type;
    }
}
