/*
 * Builds the text shown in input prompts: localized short and long action names, inline tag
 * symbols, and rich-text replacements that draw a button glyph beside a label. GetReplacements
 * joins these steps. It asks InputUtils for the action's binding on the current input method and
 * takes the color from the matched controller button, or a fixed key color. It then picks a label
 * (the action symbol, the button's short name or a shortened element name) and wraps it in pressed
 * and released glyphs. Markup uses [hl] tags and StringUtils.Highlight.
 */
using Rewired;
using UnityEngine;

public static class InputDisplayUtils
{
    /// <summary>
    /// Labels longer than this are shortened by ShortenNameToSymbol when no controller button
    /// definition supplies a short name.
    /// </summary>
    const int MaxButtonSymbolLength = 2;
    /// <summary>
    /// Label shown when an action has no binding on the current input method; it is drawn in the
    /// highlight red.
    /// </summary>
    const string UnboundControlSymbol = "?";

    public static Color DefaultButtonColor = Colors.LightGray;
    static Color KeyColor = Colors.LightGray;
    static Color DefaultButtonTextColor = Colors.White;

    /// <summary>
    /// For Horizontal and Vertical the axis picks which half is named, so Horizontal with Negative
    /// gives the Left text. Actions not listed give an empty string, which is returned without [hl]
    /// tags.
    /// </summary>
    public static string GetActionShortName(int actionId, AxisRange axis = AxisRange.Full, bool highlight = true)
    {
        string actionString = string.Empty;
        switch (actionId)
        {
            case RewiredConsts.Action.Horizontal:
                switch (axis)
                {
                    case AxisRange.Negative: actionString = InputStrings.Left_Short; break;
                    case AxisRange.Positive: actionString = InputStrings.Right_Short; break;
                    case AxisRange.Full: actionString = InputStrings.Horizontal_Short; break;
                }
                break;
            case RewiredConsts.Action.Vertical:
                switch (axis)
                {
                    case AxisRange.Negative: actionString = InputStrings.Down_Short; break;
                    case AxisRange.Positive: actionString = InputStrings.Up_Short; break;
                    case AxisRange.Full: actionString = InputStrings.Vertical_Short; break;
                }
                break;
            case RewiredConsts.Action.Accept: actionString = InputStrings.Accept_Short; break;
            case RewiredConsts.Action.Cancel: actionString = InputStrings.Cancel_Short; break;
            case RewiredConsts.Action.Start: actionString = InputStrings.Start_Short; break;
            case RewiredConsts.Action.OpenMenu: actionString = InputStrings.OpenMenu_Short; break;
            case RewiredConsts.Action.Jump: actionString = InputStrings.Jump_Short; break;
            case RewiredConsts.Action.Melee: actionString = InputStrings.Melee_Short; break;
            case RewiredConsts.Action.Ranged: actionString = InputStrings.Ranged_Short; break;
            case RewiredConsts.Action.Shapeshift: actionString = InputStrings.Shapeshift_Short; break;
            case RewiredConsts.Action.Module1: actionString = InputStrings.Module1_Short; break;
            case RewiredConsts.Action.Module2: actionString = InputStrings.Module2_Short; break;
        }

        if (highlight && actionString != string.Empty)
            actionString = string.Format("[hl]{0}[/hl]", actionString);

        return actionString;
    }

    /// <summary>
    /// Same mapping as GetActionShortName but with the long strings; both switches must list the
    /// same actions.
    /// </summary>
    public static string GetActionLongName(int actionId, AxisRange axis = AxisRange.Full, bool highlight = true)
    {
        string actionString = string.Empty;
        switch (actionId)
        {
            case RewiredConsts.Action.Horizontal:
                switch (axis)
                {
                    case AxisRange.Negative: actionString = InputStrings.Left_Long; break;
                    case AxisRange.Positive: actionString = InputStrings.Right_Long; break;
                    case AxisRange.Full: actionString = InputStrings.Horizontal_Long; break;
                }
                break;
            case RewiredConsts.Action.Vertical:
                switch (axis)
                {
                    case AxisRange.Negative: actionString = InputStrings.Down_Long; break;
                    case AxisRange.Positive: actionString = InputStrings.Up_Long; break;
                    case AxisRange.Full: actionString = InputStrings.Vertical_Long; break;
                }
                break;
            case RewiredConsts.Action.Accept: actionString = InputStrings.Accept_Long; break;
            case RewiredConsts.Action.Cancel: actionString = InputStrings.Cancel_Long; break;
            case RewiredConsts.Action.Start: actionString = InputStrings.Start_Long; break;
            case RewiredConsts.Action.OpenMenu: actionString = InputStrings.OpenMenu_Long; break;
            case RewiredConsts.Action.Jump: actionString = InputStrings.Jump_Long; break;
            case RewiredConsts.Action.Melee: actionString = InputStrings.Melee_Long; break;
            case RewiredConsts.Action.Ranged: actionString = InputStrings.Ranged_Long; break;
            case RewiredConsts.Action.Shapeshift: actionString = InputStrings.Shapeshift_Long; break;
            case RewiredConsts.Action.Module1: actionString = InputStrings.Module1_Long; break;
            case RewiredConsts.Action.Module2: actionString = InputStrings.Module2_Long; break;
        }

        if (highlight && actionString != string.Empty)
            actionString = string.Format("[hl]{0}[/hl]", actionString);

        return actionString;
    }

    /// <summary>
    /// Keyboard always gets KeyColor. Other methods use the matched ControllerButton's color,
    /// falling back to DefaultButtonColor when no button matches, including when map is null.
    /// </summary>
    public static Color GetButtonColor(ActionElementMap map, InputDisplayModeEnum displayMode, InputMethodEnum inputMethod)
    {
        Color color;
        if (inputMethod == InputMethodEnum.Keyboard)
            color = KeyColor;
        else
        {
            ControllerButton button = InputUtils.GetControllerButton(map, displayMode, inputMethod);
            color = button?.color ?? DefaultButtonColor;
        }
        return color;
    }

    /// <summary>
    /// Prefers the controller definition's short name, otherwise the raw element name, shortened if
    /// it is over MaxButtonSymbolLength characters. map must not be null, because the fallback
    /// reads elementIdentifierName.
    /// </summary>
    static string GetButtonSymbol(ActionElementMap map, InputDisplayModeEnum displayMode, InputMethodEnum inputMethod)
    {
        string buttonName;
        ControllerButton button = InputUtils.GetControllerButton(map, displayMode, inputMethod);
        if (button != null)
            buttonName = button.shortName;
        else
        {
            buttonName = map.elementIdentifierName;
            if (buttonName.Length > MaxButtonSymbolLength)
                buttonName = ShortenNameToSymbol(buttonName);
        }
        return buttonName;
    }

    /// <summary>
    /// One word keeps its first two characters ("Escape" gives "Es"). Several words keep the first
    /// letters of the first two ("Left Shift" gives "LS"). Callers pass only names longer than
    /// MaxButtonSymbolLength, so the single-word Substring has enough characters.
    /// </summary>
    static string ShortenNameToSymbol(string buttonName)
    {
        string symbol;
        string[] words = buttonName.Split(' ');
        if (words.Length <= 1)
            symbol = buttonName.Substring(0, MaxButtonSymbolLength);
        else
            symbol = words[0].Substring(0, 1) + words[1].Substring(0, 1);
        return symbol;
    }

    /// <summary>
    /// Produces the pressed and released versions of one action's prompt. In Actions mode the label
    /// is actionSymbol; otherwise it is the bound button's symbol, or the red unbound symbol when
    /// nothing is bound. Symbol and color take separate display modes, so a prompt can show one
    /// controller's names with another's colors.
    /// </summary>
    public static void GetReplacements(string actionSymbol, int actionId, InputMethodEnum inputMethod, InputDisplayModeEnum displayModeForSymbol, InputDisplayModeEnum displayModeForColor, bool addButtonVisual, out string downReplacement, out string upReplacement, Pole axisContribution = Pole.Positive)
    {
        ActionElementMap map = InputUtils.GetBoundButton(inputMethod, actionId, axisContribution);
        Color buttonColor = GetButtonColor(map, displayModeForColor, inputMethod);

        string buttonLabel;
        Color labelColor = DefaultButtonTextColor;

        if (displayModeForSymbol == InputDisplayModeEnum.Actions)
        {
            buttonLabel = actionSymbol;
        }
        else
        {
            if (map != null)
                buttonLabel = GetButtonSymbol(map, displayModeForSymbol, inputMethod);
            else
            {
                labelColor = Colors.HighlightRedColor;
                buttonLabel = UnboundControlSymbol;
            }
        }

        // Button modes add a non-breaking space and a trailing character after the label; action
        // symbols sit directly after the glyph.
        bool spaceButtonAndTag = displayModeForSymbol != InputDisplayModeEnum.Actions;
        bool isKey = inputMethod == InputMethodEnum.Keyboard;

        string tag = buttonLabel;
        // Only labels that are not white get color markup, which here means the unbound case.
        if (labelColor != Colors.White)
            tag = StringUtils.Highlight(tag, labelColor);

        if (addButtonVisual)
        {
            // Labels of two or more characters use the large glyph, so "LB" is large and "A" is
            // small.
            bool useLargeButton = buttonLabel.Length > 1;
            downReplacement = ApplyButtonVisual(tag, isKey, spaceButtonAndTag, useLargeButton, false, buttonColor);
            upReplacement = ApplyButtonVisual(tag, isKey, spaceButtonAndTag, useLargeButton, true, buttonColor);
        }
        else
        {
            downReplacement = tag;
            upReplacement = tag;
        }
    }

    /// <summary>
    /// Returns the glyph tinted with buttonColor, followed by the label. With spaceButtonAndTag the
    /// format puts a non-breaking space between them and appends the © character after the label.
    /// </summary>
    public static string ApplyButtonVisual(string buttonLabel, bool isKey, bool spaceButtonAndTag, bool useLargeButton, bool up, Color buttonColor)
    {
        string buttonVisualString = GetButtonCharacter(isKey, useLargeButton, up);
        buttonVisualString = StringUtils.Highlight(buttonVisualString, buttonColor);

        string format = spaceButtonAndTag ? "{0}\u00A0{1}©" : "{0}{1}";
        return string.Format(format, buttonVisualString, buttonLabel);
    }   

    /// <summary>
    /// Shorthand for a spaced, small, pressed glyph in DefaultButtonColor.
    /// </summary>
    public static string ApplyButtonVisual(string buttonLabel, bool isKey)
    {
        return ApplyButtonVisual(buttonLabel, isKey, true, false, false, DefaultButtonColor);
    }

    /// <summary>
    /// Picks one of eight glyph characters by three choices: keyboard or controller, small or
    /// large, pressed or released.
    /// </summary>
    static string GetButtonCharacter(bool isKey, bool large, bool up)
    {
        string buttonCharacter;
        if (isKey)
        {
            if (!large)
            {
                if (!up)
                    buttonCharacter = "¥";
                else
                    buttonCharacter = "¦";
            }
            else
            {
                if (!up)
                    buttonCharacter = "§";
                else
                    buttonCharacter = "¨";
            }
        }
        else
        {
            if (!large)
            {
                if (!up)
                    buttonCharacter = "¡";
                else
                    buttonCharacter = "¢";
            }
            else
            {
                if (!up)
                    buttonCharacter = "£";
                else
                    buttonCharacter = "¤";
            }
        }

        return buttonCharacter;
    }

    /// <summary>
    /// Returns the inline tag for an action: Horizontal with Positive gives [forward] as actions or
    /// [right-key] as inputs. Full axis on Horizontal or Vertical, and actions such as Start or
    /// OpenMenu, give an empty string.
    /// </summary>
    public static string GetSymbol(int actionId, AxisRange axis, bool asActions)
    {
        string symbol = string.Empty;
        switch (actionId)
        {
            case RewiredConsts.Action.Horizontal:
                if (asActions)
                {
                    if (axis == AxisRange.Positive)
                        symbol = "[forward]";
                    else if (axis == AxisRange.Negative)
                        symbol = "[back]";
                }
                else
                {
                    if (axis == AxisRange.Positive)
                        symbol = "[right-key]";
                    else if (axis == AxisRange.Negative)
                        symbol = "[left-key]";
                }
                break;
            case RewiredConsts.Action.Vertical:
                if (asActions)
                {
                    if (axis == AxisRange.Positive)
                        symbol = "[up]";
                    else if (axis == AxisRange.Negative)
                        symbol = "[down]";
                }
                else
                {
                    if (axis == AxisRange.Positive)
                        symbol = "[up-key]";
                    else if (axis == AxisRange.Negative)
                        symbol = "[down-key]";
                }
                break;
            case RewiredConsts.Action.Accept: symbol = "[accept]"; break;
            case RewiredConsts.Action.Cancel: symbol = "[cancel]"; break;
            case RewiredConsts.Action.Jump: symbol = "[jmp]"; break;
            case RewiredConsts.Action.Melee: symbol = "[mel]"; break;
            case RewiredConsts.Action.Ranged: symbol = "[rng]"; break;
            case RewiredConsts.Action.Shapeshift: symbol = "[chn]"; break;
            case RewiredConsts.Action.Module1: symbol = "[modl]"; break;
            case RewiredConsts.Action.Module2: symbol = "[modr]"; break;
        }
        return symbol;
    }
}
