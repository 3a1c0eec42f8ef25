/*
 * Rewrites bracket tags in its raw text into input symbols, rich-text color tags and fixed glyphs.
 * Reading text converts lazily: the first read always converts, and later reads reconvert only
 * when the input manager reports an input change at or after the last conversion. Setting text
 * converts at once and marks the graphic dirty. Each conversion picks an input method (forced, the
 * default, or one set through SetPlayerSlot), rebuilds the tag table for it, then applies the
 * table and the fixed replacements. Outside play mode the raw text is returned untouched.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;

using Time = UnityEngine.Time;

/// <summary>
/// Displays text with special symbols that are converted to the platform's gamepad layout depending on player input.
/// </summary>
public class SymbolText : Text
{
    /// <summary>
    /// Opening color tags of the form &lt;color=#RRGGBB&gt;, built once from the shared palette;
    /// each one pairs with ColorEndString.
    /// </summary>
    private static readonly string HighlightStartString = "<color=#" + ColorUtility.ToHtmlStringRGB(Colors.HighlightColor) + ">";
    private static readonly string HighlightRedStartString = "<color=#" + ColorUtility.ToHtmlStringRGB(Colors.HighlightRedColor) + ">";
    private static readonly string TitleStartString = "<color=#" + ColorUtility.ToHtmlStringRGB(Colors.TitleColor) + ">";
    private static readonly string DisableStartString = "<color=#" + ColorUtility.ToHtmlStringRGB(Colors.DisableColor) + ">";
    private static readonly string ColorEndString = "</color>";
    
    public SymbolTextInputDisplayMode inputDisplayMode;
    public bool forceGamepad;
    public bool forceKeyboard;
    
    private PlayerInputManager _inputManager;

    private bool _initialized;
    /// <summary>
    /// Cleared by SetPlayerSlot; while it is true, the input manager's default input method is
    /// used.
    /// </summary>
    private bool _useDefaultControllerMap = true;

    private InputMethodEnum _inputMethod;
    private MyDictionary<string, string> _controlStrings = new MyDictionary<string, string>();
    /// <summary>
    /// Time.unscaledTime of the last conversion, compared with the manager's GetLastInputChanged.
    /// </summary>
    private float _lastConversion;
    private string _convertedText;

    public override string text
    {
        get
        {
            if (Application.isPlaying)
            {
                // The flag is captured before EnsureInitialized sets it, so the first read
                // converts even when no input manager exists and ShouldConvert is false.
                bool initialized = _initialized;
                EnsureInitialized();
                if (!initialized || ShouldConvert())
                {
                    Convert();
                }
                return _convertedText;
            }
            return base.text;
        }
        set
        {
            base.text = value;
            if (Application.isPlaying)
            {
                EnsureInitialized();
                Convert();
                // SetAllDirty makes the graphic rebuild with the newly converted text.
                SetAllDirty();
            }
        }
    }

    private void EnsureInitialized()
    {
        if (!_initialized)
        {
            _inputManager = Managers.GetManager<PlayerInputManager>(false);
            _initialized = true;
        }
    }

    private bool ShouldConvert()
    {
        // The <= means a change stamped at the same moment as the last conversion still triggers
        // one, and a null manager means no reconversion. Unscaled time keeps advancing at time
        // scale 0, but the comparison holds only if the manager stamps changes on the same clock.
        return _inputManager != null && _lastConversion <= _inputManager.GetLastInputChanged();
    }

    private void Convert()
    {
        _convertedText = Convert(base.text);
        _lastConversion = Time.unscaledTime;
    }

    /// <summary>
    /// Actions mode always shows actions. Inputs mode follows the player's setting but turns
    /// Actions into Inputs_Autodetect. PlayerChoice and any other value pass the player's setting
    /// through. It is only called when ShouldConvertInputs holds, so _inputManager is set.
    /// </summary>
    private InputDisplayModeEnum GetInputSymbolDisplayMode()
    {
        InputDisplayModeEnum inputDisplayModeEnum;
        switch (inputDisplayMode)
        {
            case SymbolTextInputDisplayMode.Actions:
                inputDisplayModeEnum = InputDisplayModeEnum.Actions;
                break;
            case SymbolTextInputDisplayMode.Inputs:
                inputDisplayModeEnum = _inputManager.GetInputDisplayMode(_inputMethod);
                if (inputDisplayModeEnum == InputDisplayModeEnum.Actions)
                {
                    inputDisplayModeEnum = InputDisplayModeEnum.Inputs_Autodetect;
                }
                break;
            case SymbolTextInputDisplayMode.PlayerChoice:
            default:
                inputDisplayModeEnum = _inputManager.GetInputDisplayMode(_inputMethod);
                break;
        }
        return inputDisplayModeEnum;
    }

    private InputDisplayModeEnum GetInputColorDisplayMode()
    {
        // Colors are never looked up in Actions mode; that setting maps to Inputs_Autodetect.
        InputDisplayModeEnum inputDisplayModeEnum = _inputManager.GetInputDisplayMode(_inputMethod);
        if (inputDisplayModeEnum == InputDisplayModeEnum.Actions)
        {
            inputDisplayModeEnum = InputDisplayModeEnum.Inputs_Autodetect;
        }
        return inputDisplayModeEnum;
    }

    private string Convert(string original)
    {
        string convert = original;
        
        // The table is rebuilt before replacing so it matches the current input method and display
        // mode.
        UpdateControllerMap();
        
        foreach (string controlTag in _controlStrings.Keys)
        {
            convert = convert.Replace(controlTag, _controlStrings[controlTag]);
        }
        
        // None of the fixed tags below appears inside another (for example, "[down-forward]" does
        // not contain "[forward]"), so their order does not change the result.
        convert = convert.Replace("[scrap]", CharConstants.Scrap);
        convert = convert.Replace("[down]", CharConstants.Down);
        convert = convert.Replace("[down-forward]", CharConstants.DownForward);
        convert = convert.Replace("[forward]", CharConstants.Forward);
        convert = convert.Replace("[up-forward]", CharConstants.UpForward);
        convert = convert.Replace("[up]", CharConstants.Up);
        convert = convert.Replace("[back]", CharConstants.Back);
        convert = convert.Replace("[ultimate]", CharConstants.Ultimate);
        convert = convert.Replace("[*]", CharConstants.Star);
        convert = convert.Replace("[core]", CharConstants.Core);
        
        convert = convert.Replace("[enter]", CharConstants.Return);

        // Every closing tag expands to the same </color>, so unbalanced tags in the source give
        // unbalanced rich text.
        convert = convert.Replace("[hl]", HighlightStartString);
        convert = convert.Replace("[/hl]", ColorEndString);
        convert = convert.Replace("[red]", HighlightRedStartString);
        convert = convert.Replace("[/red]", ColorEndString);
        convert = convert.Replace("[title]", TitleStartString);
        convert = convert.Replace("[/title]", ColorEndString);
        convert = convert.Replace("[disable]", DisableStartString);
        convert = convert.Replace("[/disable]", ColorEndString);
        
        string start = InputDisplayUtils.ApplyButtonVisual(CharConstants.Start, false);
        string enter = InputDisplayUtils.ApplyButtonVisual(CharConstants.Return, true);
        // Combines the decorated return and start glyphs through the UIStrings.XOrY format, with
        // return as the first argument.
        convert = convert.Replace("[startOrEnter]", string.Format(UIStrings.XOrY, enter, start));
        
        return convert;
    }

    /// <summary>
    /// Switches from the default map to the given player's input method and reconverts.
    /// forceKeyboard and forceGamepad still win on conversion because UpdateControllerMap checks
    /// them first.
    /// </summary>
    public void SetPlayerSlot(int playerSlot)
    {
        EnsureInitialized();
        _useDefaultControllerMap = false;
        SetInputMethod(Managers.GameState.GetPlayerState(playerSlot).inputMethod);
        Convert();
    }

    private void UpdateControllerMap()
    {
        // Precedence: NoInputs or no manager gives Undefined and an empty table. Then
        // forceKeyboard applies. Then forceGamepad applies, but only when the last accept came
        // from the keyboard; otherwise it falls through. Then the default method is used.
        // Otherwise the current method is kept, and its table is still rebuilt.
        if (!ShouldConvertInputs())
        {
            SetInputMethod(InputMethodEnum.Undefined);
            return;
        }
        
        if (forceKeyboard)
        {
            SetInputMethod(InputMethodEnum.Keyboard);
            return;
        }

        if (forceGamepad && _inputManager.GetLastAcceptInputMethod() == InputMethodEnum.Keyboard)
        {
            SetInputMethod(InputMethodEnum.Gamepad1);
            return;
        }

        if (_useDefaultControllerMap)
        {
            SetInputMethod(_inputManager.GetDefaultInputMethod());
            return;
        }

        SetInputMethod(_inputMethod);
    }

    private void SetInputMethod(InputMethodEnum inputMethod)
    {
        _inputMethod = inputMethod;
        // The table is cleared every time, so with Undefined or NoInputs every control tag is left
        // as written.
        _controlStrings.Clear();
        if (ShouldConvertInputs())
        {
            InputDisplayModeEnum symbolDisplayMode = GetInputSymbolDisplayMode();
            InputDisplayModeEnum colorDisplayMode = GetInputColorDisplayMode();
            InputDisplayModeEnum menuDisplayMode = symbolDisplayMode;
            if (menuDisplayMode == InputDisplayModeEnum.Actions)
            {
                menuDisplayMode = InputDisplayModeEnum.Inputs_Autodetect; // Show buttons in menus even if Actions are preferred
            }
            
            // Direction tags pass an axis action id with the axis pole: Vertical for the up/down
            // pair, Horizontal for the left/right pair.
            RegisterControlString("[up-key]", CharConstants.Up, ButtonConstants.Vertical, symbolDisplayMode, colorDisplayMode, true, Pole.Positive);
            RegisterControlString("[down-key]", CharConstants.Down, ButtonConstants.Vertical, symbolDisplayMode, colorDisplayMode, true, Pole.Negative);
            RegisterControlString("[right-key]", CharConstants.Forward, ButtonConstants.Horizontal, symbolDisplayMode, colorDisplayMode, true, Pole.Positive);
            RegisterControlString("[left-key]", CharConstants.Back, ButtonConstants.Horizontal, symbolDisplayMode, colorDisplayMode, true, Pole.Negative);
            
            RegisterControlString("[accept]", InputActionEnum.Accept, menuDisplayMode, colorDisplayMode);
            RegisterControlString("[cancel]", InputActionEnum.Cancel, menuDisplayMode, colorDisplayMode);
            RegisterControlString("[jmp]", InputActionEnum.Jump, symbolDisplayMode, colorDisplayMode);
            RegisterControlString("[mel]", InputActionEnum.Melee, symbolDisplayMode, colorDisplayMode);
            RegisterControlString("[rng]", InputActionEnum.Ranged, symbolDisplayMode, colorDisplayMode);
            RegisterControlString("[chn]", InputActionEnum.Shapeshift, symbolDisplayMode, colorDisplayMode);
            RegisterControlString("[modl]", InputActionEnum.Module1, symbolDisplayMode, colorDisplayMode);
            RegisterControlString("[modr]", InputActionEnum.Module2, symbolDisplayMode, colorDisplayMode);
        }
    }

    /// <summary>
    /// Takes the symbol, the id and whether a button visual is needed from the action itself.
    /// </summary>
    private void RegisterControlString(string controlTag, InputActionEnum action, InputDisplayModeEnum displayModeForSymbol, InputDisplayModeEnum displayModeForColor)
    {
        bool addButtonVisual = action.NeedsButtonVisual(displayModeForSymbol);
        RegisterControlString(controlTag, action.GetSymbol(), action.GetId(), displayModeForSymbol, displayModeForColor, addButtonVisual);
    }

    /// <summary>
    /// When a button visual is added, a second tag with "-up" before the closing bracket maps to
    /// the color hex: "[jmp]" gives "[jmp-up]" and "[up-key]" gives "[up-key-up]". Clearing in
    /// SetInputMethod means each tag is added once per rebuild.
    /// </summary>
    private void RegisterControlString(string controlTag, string actionSymbol, int actionId, InputDisplayModeEnum displayModeForSymbol, InputDisplayModeEnum displayModeForColor, bool addButtonVisual, Pole axisContribution = Pole.Positive)
    {
        string buttonText;
        string buttonColorHex;
        InputDisplayUtils.GetReplacements(actionSymbol, actionId, _inputMethod, displayModeForSymbol, displayModeForColor, addButtonVisual, out buttonText, out buttonColorHex, axisContribution);
        _controlStrings.Add(controlTag, buttonText);
        if (addButtonVisual)
        {
            string buttonUpControlTag = controlTag.Replace("]", "-up]");
            _controlStrings.Add(buttonUpControlTag, buttonColorHex);
        }
    }

    private bool ShouldConvertInputs()
    {
        return inputDisplayMode != SymbolTextInputDisplayMode.NoInputs && _inputManager != null;
    }
}
