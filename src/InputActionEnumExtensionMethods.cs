using Rewired;

/// <summary>
/// Maps game actions to Rewired action ids; these must match the ids set up in Rewired.
/// </summary>
internal static class InputActionEnumExtensionMethods
{
    public static int GetId(this InputActionEnum action)
    {
        // Unlisted actions return -1.
        int id = -1;

        switch (action)
        {
            case InputActionEnum.Accept:
                id = 9;
                break;
            case InputActionEnum.Cancel:
                id = 10;
                break;
            case InputActionEnum.Jump:
                id = 1;
                break;
            case InputActionEnum.Melee:
                id = 3;
                break;
            case InputActionEnum.Menu:
                id = 8;
                break;
            case InputActionEnum.Module1:
                id = 6;
                break;
            case InputActionEnum.Module2:
                id = 7;
                break;
            case InputActionEnum.Ranged:
                id = 4;
                break;
            case InputActionEnum.Shapeshift:
                id = 5;
                break;
            case InputActionEnum.Start:
                id = 12;
                break;
            case InputActionEnum.DebugMenu:
                id = 13;
                break;
        }

        return id;
    }

    /// <summary>
    /// Font glyph for the action icon; null for actions that have no icon.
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
        // In Actions mode Ranged and Shapeshift are shown without a button visual; every other
        // mode always shows one.
        return mode != InputDisplayModeEnum.Actions || (action != InputActionEnum.Ranged && action != InputActionEnum.Shapeshift);
    }
}
