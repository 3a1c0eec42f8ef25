// Stand-in for the Rewired input plug-in (Rewired.ControllerType, ControllerElementType, Pole,
// AxisRange): the small enums that describe devices, their elements and how an element feeds an action.
namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Joystick
    }

    public enum ControllerElementType
    {
        Axis,
        Button
    }

    /// <summary>Which way an element pushes its action's value.</summary>
    public enum Pole
    {
        Positive,
        Negative
    }

    /// <summary>The part of an axis that is used: all of it, or one half.</summary>
    public enum AxisRange
    {
        Full,
        Positive,
        Negative
    }
}
