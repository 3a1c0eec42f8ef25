/*
 * A menu option that cycles how inputs are shown for one input method, stored in preferences. The
 * static constructor builds two sample lists for the description: a fixed list of button symbols,
 * and six actions rendered as action text for the first gamepad. Keyboard toggles between Actions
 * and Inputs_Gamepad, while other methods step through the mode enum and step past
 * Inputs_Keyboard. Each change is saved, the input manager is notified and the parent menu
 * refreshes.
 */
using Rewired;

public class InputDisplayModeCommand : CycleCommand
{
    private BaseMenu _menu;
    private InputMethodEnum _inputMethod;

    static string ButtonsString;
    static string ActionsString;

    static InputDisplayModeCommand()
    {
        ButtonsString = "[jmp], [mel], [rng], [chn], [modl], [modr]";

        InputActionEnum[] inputActionEnums = new InputActionEnum[]
        {
            InputActionEnum.Jump,
            InputActionEnum.Melee,
            InputActionEnum.Ranged,
            InputActionEnum.Shapeshift,
            InputActionEnum.Module1,
            InputActionEnum.Module2,
        };

        ActionsString = string.Empty;
        for (int i = 0; i < inputActionEnums.Length; i++)
        {
            if (i > 0)
            {
                ActionsString += ", ";
            }
            InputActionEnum inputActionEnum = inputActionEnums[i];
            // Each action's replacement text is requested in Actions mode and appended; the second
            // output is discarded.
            InputDisplayUtils.GetReplacements(inputActionEnum.GetSymbol(), inputActionEnum.GetId(), InputMethodEnum.Gamepad1,
                InputDisplayModeEnum.Actions, InputDisplayModeEnum.Inputs_Autodetect,
                inputActionEnum.NeedsButtonVisual(InputDisplayModeEnum.Actions),
                out string actionSymbolReplacementString, out _, Pole.Positive);
            ActionsString += actionSymbolReplacementString;
        }
        ActionsString += " ";
    }

    public InputDisplayModeCommand(BaseMenu menu, InputMethodEnum inputMethod)
    {
        _menu = menu;
        _inputMethod = inputMethod;
    }

    protected override CommandResultEnum Cycle(int direction)
    {
        InputDisplayModeEnum inputDisplayMode = Managers.Preferences.GetInputDisplayMode(_inputMethod);
        if (_inputMethod == InputMethodEnum.Keyboard)
        {
            // Keyboard has only two choices, whatever the direction: Actions goes to
            // Inputs_Gamepad, and any other mode goes to Actions.
            inputDisplayMode = (inputDisplayMode == InputDisplayModeEnum.Actions) ? InputDisplayModeEnum.Inputs_Gamepad : InputDisplayModeEnum.Actions;
        }
        else
        {
            inputDisplayMode = inputDisplayMode.Skip(direction);
            // If the step lands on Inputs_Keyboard, one more step in the same direction moves past
            // it.
            if (inputDisplayMode == InputDisplayModeEnum.Inputs_Keyboard)
            {
                inputDisplayMode = inputDisplayMode.Skip(direction);
            }
        }

        Managers.Preferences.SetInputDisplayMode(inputDisplayMode, _inputMethod);
        Managers.Input.OnInputChanged();
        _menu.Refresh();

        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return MenuStrings.InputDisplayModeOption;
    }

    public override string GetText(int textIndex)
    {
        string text = string.Empty;
        switch (textIndex)
        {
            case 0:
                text = MenuStrings.InputDisplayModeOption;
                break;
            case 1:
                text = GetSelectedOption();
                break;
        }
        return text;
    }

    public override string GetSelectedOption()
    {
        return MenuStrings.InputDisplayModeNames[Managers.Preferences.GetInputDisplayMode(_inputMethod)];
    }

    public override string GetDescription(int playerSlot)
    {
        // In Actions mode the description shows the rendered action sample, and in any other mode
        // the button-symbol sample.
        var other = Managers.Preferences.GetInputDisplayMode(_inputMethod) == InputDisplayModeEnum.Actions
            ? ActionsString
            : ButtonsString;

        return string.Format(MenuStrings.InputDisplayModeDescription, MenuStrings.InputDisplayModeNamesForDescription[Managers.Preferences.GetInputDisplayMode(_inputMethod)], other);
    }
}
