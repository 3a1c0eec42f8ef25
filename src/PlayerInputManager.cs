/*
 * Owns the per-frame input state. It instantiates a Rewired input manager, polls the shared
 * AllInputs object every frame, and refreshes controllers when Rewired reports a connection or
 * disconnection. It also picks a default input method for menus. The order of preference is the
 * last method that accepted something, then the first player's method, then a gamepad or the
 * keyboard depending on whether any joystick is connected.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class PlayerInputManager : BaseManager {
	public InputManager rewiredInputManagerPrefab;

	private GameState _gameState;
	private InputManager _rewiredInputManager;

	private AllInputs _allInputs;

	private float _lastInputChange;

	protected override void Initialize() {
        base.Initialize();

        _gameState = Managers.GameState;

        // The Rewired manager is created under this object's parent, so it is a sibling of this
        // object rather than its child.
        _rewiredInputManager = GameObject.Instantiate(rewiredInputManagerPrefab, transform.parent);

        _allInputs = new AllInputs();
    }

    private void OnEnable() {
	    ReInput.ControllerConnectedEvent += OnControllerConnected;
	    ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
    }

    private void OnDisable() {
	    ReInput.ControllerConnectedEvent -= OnControllerConnected;
	    ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
    }

    private void Update() {
	    _allInputs.Update();
    }

    public AllInputs GetAllInputs() {
        EnsureInitialized();
        return _allInputs;
    }

    public PlayerInput GetInput(InputMethodEnum method) {
        PlayerInput input = _allInputs.GetInput(method);
        if (input == null) {
	        Log.Err("Input method " + method + " not found in AllInputs.");
        }
        return input;
    }

    public InputMethodEnum GetLastAcceptInputMethod() {
	    return _gameState.lastAcceptInputMethod;
    }

    public void SetLastAcceptInputMethod(InputMethodEnum method) {
	    _gameState.lastAcceptInputMethod = method;
    }

    public InputMethodEnum GetDefaultInputMethod() {
	    InputMethodEnum method = GetLastAcceptInputMethod();
	    if (method == InputMethodEnum.Undefined) {
		    method = GetFirstPlayerInputMethod();
	    }
	    if (method == InputMethodEnum.Undefined) {
		    method = InputMethodEnum.Gamepad1;
		    if (ReInput.controllers.joystickCount <= 0) {
			    method = InputMethodEnum.Keyboard;
		    }
	    }
	    return method;
    }

    private InputMethodEnum GetFirstPlayerInputMethod() {
	    InputMethodEnum active = InputMethodEnum.Undefined;
	    InputMethodEnum inactive = InputMethodEnum.Undefined;
	    List<PlayerState> playerStates = Managers.GameState.PlayerStates;
	    // Walking backwards means the last assignment comes from the lowest index. With entries 0
	    // inactive and 1 and 2 active, for example, active ends as entry 1's method. An inactive
	    // player's method is returned only when no player is active.
	    for (int i = playerStates.Count - 1; i >= 0; i--) {
		    if (playerStates[i].IsActive(true)) {
			    active = playerStates[i].inputMethod;
		    }
		    else {
			    inactive = playerStates[i].inputMethod;
		    }
	    }
	    return active == InputMethodEnum.Undefined ? inactive : active;
    }

    public InputDisplayModeEnum GetInputDisplayMode(InputMethodEnum method) {
        return Managers.Preferences.GetInputDisplayMode(method);
    }

    public void OnInputChanged() {
	    // Unscaled time ignores Time.timeScale, so the timestamp stays comparable even when game
	    // time is slowed or stopped.
	    _lastInputChange = Time.unscaledTime;
    }

    public float GetLastInputChanged() {
	    return _lastInputChange;
    }

    private void OnControllerConnected(ControllerStatusChangedEventArgs args) {
	    // A connection replaces the Rewired manager with a fresh instance of the prefab before the
	    // controllers are refreshed; a disconnection only refreshes.
	    Destroy(_rewiredInputManager.gameObject);
	    _rewiredInputManager = GameObject.Instantiate(rewiredInputManagerPrefab, transform.parent);
	    _allInputs.RefreshControllers();
    }

    private void OnControllerDisconnected(ControllerStatusChangedEventArgs args) {
	    _allInputs.RefreshControllers();
    }
}
