/*
 * Extension methods on InputActionEnum that link each action to its Rewired action id from
 * ButtonConstants, to a fixed symbol string, and to whether the input display needs to show a
 * button for it.
 */
using Rewired;

internal static class InputActionEnumExtensionMethods
{
    public static int GetId(this InputActionEnum action)
    {
        // Actions without a case keep -1, and PlayerInput.Update passes that id to Rewired
        // unchanged.
        int id = -1;

        switch (action)
        {
            case InputActionEnum.Accept:
                id = ButtonConstants.Accept;
                break;
            case InputActionEnum.Cancel:
                id = ButtonConstants.Cancel;
                break;
            case InputActionEnum.Jump:
                id = ButtonConstants.Jump;
                break;
            case InputActionEnum.Melee:
                id = ButtonConstants.Melee;
                break;
            case InputActionEnum.Menu:
                id = ButtonConstants.Menu;
                break;
            case InputActionEnum.Module1:
                id = ButtonConstants.Module1;
                break;
            case InputActionEnum.Module2:
                id = ButtonConstants.Module2;
                break;
            case InputActionEnum.Ranged:
                id = ButtonConstants.Ranged;
                break;
            case InputActionEnum.Shapeshift:
                id = ButtonConstants.Shapeshift;
                break;
            case InputActionEnum.Start:
                id = ButtonConstants.Start;
                break;
            case InputActionEnum.DebugMenu:
                id = ButtonConstants.Debug_Menu;
                break;
        }

        return id;
    }

    /// <summary>
    /// Returns a fixed one-character string for the six gameplay actions listed and null for any
    /// other action, so callers must handle null.
    /// </summary>
    public static string GetSymbol(this InputActionEnum action)
    {
        switch (action)
        {
            case InputActionEnum.Jump:
                return "\u0097";
            case InputActionEnum.Melee:
                return "\u0098";
            case InputActionEnum.Module1:
                return "\u009B";
            case InputActionEnum.Module2:
                return "\u009C";
            case InputActionEnum.Ranged:
                return "\u0099";
            case InputActionEnum.Shapeshift:
                return "\u009A";
        }

        return null;
    }

    public static bool NeedsButtonVisual(this InputActionEnum action, InputDisplayModeEnum mode)
    {
        // Only the Actions display mode hides the button, and only for Ranged and Shapeshift;
        // every other mode and action needs a visual. Example: Ranged in Actions mode gives false,
        // Jump in Actions mode gives true.
        return mode != InputDisplayModeEnum.Actions || (action != InputActionEnum.Ranged && action != InputActionEnum.Shapeshift);
    }
}
