/*
 * One queued input event: the action, press or release, input method and stick vector at that
 * moment, stamped with real time since startup so expiry ignores time scale.
 */
using UnityEngine;

public class ButtonPress
{
    public InputMethodEnum method;
    public InputActionEnum button;
    public Vector2 joystick;
    public bool pressed;
    public float timestamp;

    public ButtonPress(InputMethodEnum method, InputActionEnum button, Vector2 joystick, bool pressed)
    {
        this.method = method;
        this.button = button;
        this.joystick = joystick;
        this.pressed = pressed;

        this.timestamp = Time.realtimeSinceStartup;
    }

    public Direction GetDirection(bool isFacingRight)
    {
        return DirectionUtils.VectorToEnum(joystick, isFacingRight);
    }
}
