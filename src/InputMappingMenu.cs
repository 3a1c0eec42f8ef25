/*
 * Menu for rebinding one player's controls through Rewired's InputMapper. On entry it reads the
 * input method that last pressed accept, finds that method's controller map and Rewired player,
 * and builds binding rows plus vibration, display mode and back options. Choosing a binding row
 * calls OnRemapInput, which turns off menu movement and all of the player's maps and starts the
 * mapper. The mapper's events then update the description text and the selected row, and once it
 * stops movement returns after a short delay. Leaving the menu saves Rewired's user data.
 */
using Rewired;
using UnityEngine;

public class InputMappingMenu : SubMenu
{
    /// <summary>
    /// Seconds after the mapper stops before menu movement and the player's maps are turned back
    /// on.
    /// </summary>
    private const float GracePeriod = 0.2f;
    /// <summary>
    /// Seconds the mapper waits for an input before it times out.
    /// </summary>
    private const float InputMappingTimeout = 5f;

    /// <summary>
    /// Reused across visits: OnEnable subscribes its events, and OnDisable stops it and removes
    /// every listener.
    /// </summary>
    private InputMapper _inputMapper = new InputMapper();
    private InputMethodEnum _inputMethod;
    private Player _player;
    private ControllerMap _controllerMap;

    // unity-set
    public TextMenuOption textMenuOptionPrefab;
    public MultiTextMenuOption inputBindingOptionPrefab;
    public MultiTextMenuOption inputDisplayOptionPrefab;
    public SliderMenuOption vibrationMenuOptionPrefab;

    protected override void Initialize()
    {
        base.Initialize();

        textMenuOptionPrefab.EnsurePreloaded(_pool);
        inputBindingOptionPrefab.EnsurePreloaded(_pool);
    }

    public override void TransitionFrom(BaseMenu previousMenu)
    {
        base.TransitionFrom(previousMenu);

        // Order matters: both the controller map and the Rewired player are looked up from the
        // input method read here.
        _inputMethod = _inputManager.GetLastAcceptInputMethod();
        _controllerMap = InputUtils.GetControllerMap(_inputMethod);
        _player = ReInput.players.GetPlayer(_inputMethod.GetId());

        ClearOptions();

        // Without a map no binding rows are added, and OnRemapInput will not start mapping.
        if (_controllerMap != null)
        {
            AddMappingOptions();
        }
        else
        {
            Log.Err("Could not find controller map for player " + _player);
        }

        AddEmptySpace();

        if (_inputMethod != InputMethodEnum.Keyboard)
        {
            AddOptionFromPrefab(vibrationMenuOptionPrefab, new VibrationCommand(_inputMethod));
        }
        AddOptionFromPrefab(inputDisplayOptionPrefab, new InputDisplayModeCommand(this, _inputMethod));

        AddEmptySpace();
        AddBackOption(textMenuOptionPrefab);

        Refresh();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Listeners are only added when Rewired is ready; the mapper also ignores mouse movement,
        // so moving the mouse cannot become a binding.
        if (ReInput.isReady)
        {
            _inputMapper.options.timeout = InputMappingTimeout;
            _inputMapper.options.ignoreMouseXAxis = true;
            _inputMapper.options.ignoreMouseYAxis = true;

            _inputMapper.InputMappedEvent += OnInputMapped;
            _inputMapper.StoppedEvent += OnStopped;
            _inputMapper.ConflictFoundEvent += OnConflict;
            _inputMapper.TimedOutEvent += OnTimeout;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        _inputMapper.Stop();
        _inputMapper.RemoveAllEventListeners();
    }

    private void AddMappingOptions()
    {
        // Keyboard also gets four movement rows, one per direction of each axis; controllers get
        // only the six action rows.
        if (_inputMethod == InputMethodEnum.Keyboard)
        {
            AddMappingOption(ButtonConstants.Vertical, AxisRange.Positive);
            AddMappingOption(ButtonConstants.Vertical, AxisRange.Negative);
            AddMappingOption(ButtonConstants.Horizontal, AxisRange.Negative);
            AddMappingOption(ButtonConstants.Horizontal, AxisRange.Positive);
        }

        AddMappingOption(ButtonConstants.Jump);
        AddMappingOption(ButtonConstants.Melee);
        AddMappingOption(ButtonConstants.Ranged);
        AddMappingOption(ButtonConstants.Shapeshift);
        AddMappingOption(ButtonConstants.Module1);
        AddMappingOption(ButtonConstants.Module2);
    }

    private void AddMappingOption(int actionId, AxisRange axis = AxisRange.Full)
    {
        AddOptionFromPrefab(inputBindingOptionPrefab, new InputMappingCommand(actionId, axis, this, _controllerMap));
    }

    /// <summary>
    /// Returns false and does nothing when no controller map was found. Otherwise it disables
    /// movement and the player's maps and clears the queued presses of every input before
    /// listening.
    /// </summary>
    public bool OnRemapInput(InputMappingCommand command, int actionId, AxisRange axisRange, ActionElementMap customBinding)
    {
        bool result = false;

        if (_controllerMap != null)
        {
            SetMovementEnabled(false);
            _inputManager.GetAllInputs().ClearQueue();
            StartListening(actionId, axisRange, customBinding);
            result = true;
        }

        return result;
    }

    private void StartListening(int actionId, AxisRange axisRange, ActionElementMap customBinding)
    {
        // actionElementMapToReplace is the existing binding the command passes in, which the new
        // input replaces.
        _inputMapper.Start(new InputMapper.Context() { actionId = actionId, controllerMap = _controllerMap, actionRange = axisRange, actionElementMapToReplace = customBinding });
    }

    private void OnInputMapped(InputMapper.InputMappedEventData data)
    {
        // Converts the bound element's pole to an axis range so the message names the right
        // direction of the action.
        AxisRange axisRange = InputUtils.PoleToAxis(data.actionElementMap.axisContribution);

        _description.textComponent.text = string.Format(
            InputStrings.IsNowBound,
            InputDisplayUtils.GetActionLongName(data.actionElementMap.actionId, axisRange, true),
            InputDisplayUtils.GetSymbol(data.actionElementMap.actionId, axisRange, false));

        Managers.Input.OnInputChanged();
        Managers.Haptics.OnMenuCommand(CommandResultEnum.Ok, _playerSlot);

        RefreshOption();
    }

    private void OnStopped(InputMapper.StoppedEventData data)
    {
        // SetMovementEnabled(true) runs GracePeriod seconds later, not at once, and also
        // re-enables all of the player's maps.
        StartCoroutine(TimeUtils.DoAfterSeconds(() => SetMovementEnabled(true), GracePeriod));

        RefreshOption();
    }

    private void OnTimeout(InputMapper.TimedOutEventData data)
    {
        RefreshOption();
    }

    private void OnConflict(InputMapper.ConflictFoundEventData data)
    {
        // A protected conflict cancels the mapping and shows why; any other conflict takes the new
        // input and warns that the old action is now unbound.
        if (data.isProtected)
        {
            _description.textComponent.text = GetConflictMessage(data.conflicts[0]);

            data.responseCallback(InputMapper.ConflictResponse.Cancel);
            Managers.Haptics.OnMenuCommand(CommandResultEnum.Cancel, _playerSlot);

            RefreshOption();
        }
        else
        {
            string warningMessage = GetUnboundMessage(data.conflicts[0]);

            data.responseCallback(InputMapper.ConflictResponse.Replace);

            // The text read here is kept across Refresh, and the unbound warning is appended to
            // it.
            string successMessage = _description.textComponent.text;
            Refresh();

            _description.textComponent.text = successMessage + warningMessage;
        }
    }

    private string GetConflictMessage(ElementAssignmentConflictInfo conflict)
    {
        string actionName = InputDisplayUtils.GetActionLongName(conflict.action.id, AxisRange.Full, true);
        // An empty action name selects the message saying the element cannot be rebound, instead
        // of naming the action it is bound to.
        return actionName.Length > 0
            ? string.Format(InputStrings.CouldNotChangeAlreadyBound, conflict.elementDisplayName, actionName)
            : string.Format(InputStrings.CouldNotChangeCannotRebind, conflict.elementDisplayName);
    }

    private string GetUnboundMessage(ElementAssignmentConflictInfo conflict)
    {
        AxisRange axis = InputUtils.PoleToAxis(conflict.elementMap.axisContribution);

        string actionLongName = InputDisplayUtils.GetActionLongName(conflict.action.id, axis, true);

        return string.Format(InputStrings.WarningUnbound, actionLongName);
    }

    private void RefreshOption()
    {
        // Both the selected command and its menu item are refreshed so the row shows the current
        // binding.
        GetSelectedItem().GetCommand().Refresh();
        GetSelectedItem().Refresh();
    }

    public override void OnBackButtonPressed()
    {
        // Don't interrupt the input mapping
        if (IsMovementEnabled())
        {
            // Any other back presses should go through as normal.
            base.OnBackButtonPressed();
        }
    }

    /// <summary>
    /// Also switches every map of the player, so while mapping none of that player's mapped actions
    /// fire.
    /// </summary>
    public override void SetMovementEnabled(bool enabled)
    {
        _movementEnabled = enabled;

        _player.controllers.maps.SetAllMapsEnabled(enabled);
    }

    public override CommandResultEnum Exit(int playerSlot)
    {
        // Saves Rewired's user data store, persisting any rebinds, before the normal exit.
        ReInput.userDataStore.Save();
        return base.Exit(playerSlot);
    }

    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.InputRemap;
    }
}
