using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Implementation of IMenu for handling menus with only one input source. The multiple player menu is
/// the main and overwhelmingly biggest exception to this.
/// </summary>
public abstract class SinglePlayerMenu : BaseMenu {

    public Vector2 descriptionAnchor = new Vector2(0.5f, 0.5f);

    public int columns = 1;

    public Description descriptionPrefab;

    public ConfirmMenu confirmMenuPrefab;

    protected PlayerInputManager _inputManager;

    private AllInputs _allInputs;

    private MenuInputDirection _horizontal = new MenuInputDirection();
    private MenuInputDirection _vertical = new MenuInputDirection();

    protected int _playerSlot;

    private int _selectedItem;

    protected bool _movementEnabled = true;

    protected Description _description;

    protected ConfirmMenu _confirmMenu;

    private List<Vector2i> _checkedPositions = new List<Vector2i>();

    protected override void Initialize() {
        // _columns must be set before base.Initialize, which may rely on the grid width.
        _columns = columns;
        base.Initialize();

        _inputManager = Managers.Input;
        _allInputs = _inputManager.GetAllInputs();
        if (descriptionPrefab != null) {
            _description = CreateDescription();
        }
        if (confirmMenuPrefab != null) {
            _confirmMenu = _canvasManager.CreateUI<ConfirmMenu>(UILayerEnum.Menu, confirmMenuPrefab, false, false);
        }
    }

    protected override void Update() {
        base.Update();

        if (CanMove()) {
            ProcessMovement();
            // Accept takes priority over Cancel. Both are dequeued, so one press acts once.
            ButtonPress acceptPress = GetInput().DequeueAny(true, InputActionEnum.Accept, InputActionEnum.Start);
            if (acceptPress != null) {
                OnAcceptPressed(acceptPress);
            } else if (GetInput().DequeueButton(InputActionEnum.Cancel, true) != null) {
                OnBackButtonPressed();
            }
        }
    }

    public override bool CanMove() {
        return base.CanMove() && _movementEnabled && GetInput() != null && _options.Count > 0;
    }

    public virtual void SetPlayer(BasePlayer player) {
        EnsureInitialized();
    }

    public void SetPlayerSlot(int playerSlot) {
        _playerSlot = playerSlot;
    }

    public virtual BaseInput GetInput() {
        return _allInputs;
    }

    protected override void ResetSelection() {
        SelectItem(0);
    }

    protected virtual Description CreateDescription() {
        Description description = Instantiate(descriptionPrefab, transform.parent);
        description.SetAnchor(descriptionAnchor, false);
        description.transform.SetParent(transform, true);
        return description;
    }

    private void ProcessMovement() {
        Vector2i axes = GetInput().GetAxes();
        _horizontal.Update(axes.x);
        _vertical.Update(axes.y);

        axes = new Vector2i(_horizontal.GetValue(), _vertical.GetValue());

        int position = _selectedItem;
        // Horizontal input wins when both axes are active, so diagonal input never moves on both
        // axes at once.
        if (axes.x != 0) {
            position = ProcessHorizontalMovement(axes.x);
        } else if (axes.y != 0) {
            position = ProcessVerticalMovement(axes.y);
        }

        // Haptics fire only when the selection actually changes. A move that an option consumed,
        // or one that found nothing, gives no feedback.
        if (position != _selectedItem) {
            Managers.Haptics.OnMenuMove(_playerSlot);
            SelectItem(position);
        }
    }

    /// <summary>
    /// Handles horizontal movement. First, the selected item gets a chance to handle horizontal movement.
    /// If it doesn't, a generic move is performed to the item in the horizontal direction.
    /// </summary>
    /// <param name="horizontal">
    /// Direction of horizontal movement. 1 is to the right, -1 is to the left.
    /// </param>
    protected virtual int ProcessHorizontalMovement(int horizontal) {
        int position = _selectedItem;
        if (!_options[_selectedItem].ProcessHorizontalMovement(_playerSlot, horizontal)) {
            position = ProcessMovement(new Vector2i(horizontal, 0));
        }
        return position;
    }

    /// <summary>
    /// Handles vertical movement. First, the selected item gets a chance to handle vertical movement.
    /// If it doesn't, a generic move is performed to the item in the vertical direction.
    /// </summary>
    /// <param name="vertical">
    /// Direction of vertical movement. 1 is up, -1 is down.
    /// </param>
    protected virtual int ProcessVerticalMovement(int vertical) {
        int position = _selectedItem;
        if (!_options[_selectedItem].ProcessVerticalMovement(_playerSlot, vertical)) {
            // Moving up is really going down the array, so invert the vertical sign
            position = ProcessMovement(new Vector2i(0, -vertical));
        }
        return position;
    }

    /// <summary>
    /// Performs a move along the option matrix.
    /// </summary>
    /// <param name="movement">
    /// Direction of the move as an option container coordinate. This means +y is down and +x is right.
    /// </param>
    protected int ProcessMovement(Vector2i movement) {
        int position = _selectedItem;

        _checkedPositions.Clear();
        // The ordinal is turned into column and row, for example index 7 with 3 columns becomes
        // (1, 2).
        Vector2i currentPosition = new Vector2i(_selectedItem % _columns, _selectedItem / _columns);

        bool finished = false;

        do {
            // Saves this position in case we need to loop
            _checkedPositions.Add(currentPosition);

            // Try next item
            currentPosition = MoveStep(currentPosition, movement, _playerSlot);

            if (IsValidOption(currentPosition, _playerSlot)) {
                // If it's a valid new selection, good!
                position = CoordsToOrdinal(currentPosition);
                finished = true;
            } else if (_checkedPositions.Contains(currentPosition)) {
                // If this position was already checked, this means we're in a loop and there is no other valid option
                Log.Err($"No selectable item was found while moving through {name}.");
                finished = true;
            }
            // Continue otherwise
        } while (!finished);

        return position;
    }

    /// <summary>
    /// Changes the currently selected option to the given position. The proper events are fired.
    /// </summary>
    public virtual void SelectItem(int position) {
        // This bounds check lets SelectItem run when the old index lies past the end, for example
        // after options were cleared.
        if (_selectedItem < _options.Count) {
            _options[_selectedItem].OnHighlighted(false, _playerSlot);
        }

        _selectedItem = position;
        if (_selectedItem < _options.Count) {
            _options[_selectedItem].OnHighlighted(true, _playerSlot);
        }

        UpdateDescription();
    }

    public int AddOption(BaseMenuOption option, bool ensureFirstColumn = false) {
        if (ensureFirstColumn) {
            NewRow();
        }

        _options.Add(option);
        // Any new option marks the layout dirty, so positions are recalculated before the next
        // use.
        _optionsPositioned = false;

        if (option != null) {
            option.SetGameObjectActive(true);
            // New options start unhighlighted. SelectItem is the only place that highlights one.
            option.OnHighlighted(false, _playerSlot);

        }

        return _options.Count - 1;
    }

    public T AddOptionFromPrefab<T>(T optionPrefab, ICommand command, bool ensureFirstColumn = false)
        where T : BaseMenuOption {
        T option = Managers.Pool.PopFromPool<T>(optionPrefab, null, true, true);
        option.Initialize(command);
        AddOption(option, ensureFirstColumn);
        return option;
    }

    /// <summary>
    /// Ensures all previous options are on full rows. This is done by adding empty slots to the menu until no rows
    /// are left open.
    /// </summary>
    protected virtual void NewRow() {
        // The grid is padded with redirects pointing left until the count is a multiple of
        // _columns, so the next option starts column 0.
        while (_options.Count % _columns != 0) {
            AddRedirect(Vector2i.left);
        }
    }

    /// <summary>
    /// Adds a special option that just redirects to another one. This is useful, for example, for right-aligning
    /// single-option rows.
    /// </summary>
    /// <param name="direction">
    /// Direction towards which to redirect.
    /// </param>
    protected void AddRedirect(Vector2i direction) {
        RedirectMenuOption option = _pool.PopFromPool<RedirectMenuOption>(
            _canvasManager.redirectOptionPrefab, null, true, true
        );
        option.SetDirection(direction);
        AddOption(option);
    }

    public void ReplaceOption(BaseMenuOption option, int position) {
        if (_options[position] != null) {
            // The old option is removed before the slot is overwritten, so it isn't left behind in
            // the menu.
            _options[position].Remove(RemoveReasonEnum.Reinitialization);
        }

        _options[position] = option;

        if (option != null) {
            ChildOptionToMenu(option);
            _optionsPositioned = false;
            option.OnHighlighted(_selectedItem == position, _playerSlot);

            if (_selectedItem == position) {
                UpdateDescription();
            }
        }
    }

    public void AddEmptySpace(bool ensureFirstColumn = false) {
        AddOption(null, ensureFirstColumn);
    }

    /// <summary>
    /// Removes all options currently in the menu.
    /// </summary>
    public void ClearOptions() {
        for (int i = 0; i < _options.Count; i++) {
            if (_options[i] != null) {
                _options[i].Remove(RemoveReasonEnum.Reinitialization);
            }
        }
        _options.Clear();
        _optionsPositioned = false;
    }

    public override void Refresh() {
        base.Refresh();
        UpdateDescription();
    }

    public override void UpdateDescription() {
        if (descriptionPrefab != null && _options.Count > 0) {
            // The selection can be left out of range after the options are rebuilt. The error is
            // logged and the description is left unchanged.
            if (_selectedItem >= _options.Count) {
                Log.Err($"{name} selected option {_selectedItem} out of range (option count is {_options.Count}.");
                return;
            }

            SetDescription(_options[_selectedItem]);
        }
    }

    private void SetDescription(BaseMenuOption option) {
        if (_description != null) {
            _description.SetCommand(option.GetCommand());
        }
    }

    public virtual void SetMovementEnabled(bool enabled) {
        _movementEnabled = enabled;

        // Unhighlight the selected option to prevent it from being activated
        _options[_selectedItem].OnHighlighted(enabled, _playerSlot);
    }

    public bool IsMovementEnabled() {
        return _movementEnabled;
    }

    private void OnAcceptPressed(ButtonPress buttonPress) {
        _inputManager.SetLastAcceptInputMethod(buttonPress.method);
        PlayerState player = _gameState.GetPlayerStateByInputMethod(buttonPress.method);
        // The acting slot is taken from whoever pressed Accept. If no player state matches, it
        // falls back to slot 0, and later feedback and Back go to that slot.
        _playerSlot = player != null ? player.playerSlot : 0;
        CommandResultEnum result = _options[_selectedItem].OnActivated(_playerSlot);
        Managers.Haptics.OnMenuCommand(result, _playerSlot);
        Managers.Haptics.OnMenuCommand(result, _playerSlot);
        UpdateDescription();
    }

    protected override void OnEnable() {
        base.OnEnable();
        if (_description != null) {
            _description.SetGameObjectActive(true);
        }
    }

    protected override void OnDisable() {
        base.OnDisable();
        if (_description != null) {
            _description.SetGameObjectActive(false);
        }
    }

    public virtual void OnBackButtonPressed() {
        CommandResultEnum result = Exit(_playerSlot);
        Managers.Haptics.OnMenuCommand(result, _playerSlot);
    }

    public int GetSelectedItemPosition() {
        return _selectedItem;
    }

    public BaseMenuOption GetSelectedItem() {
        BaseMenuOption option = null;
        if (_selectedItem >= 0 && _selectedItem < _options.Count) {
            option = _options[_selectedItem];
        }
        return option;
    }

    public override void RequestConfirmation(IConfirmationNeededCommand command, int playerSlot) {
        _confirmMenu.TransitionFrom(this, command, playerSlot);
    }
}
