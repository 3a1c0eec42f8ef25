/*
 * Per-player cursor that moves over the grid of a MultiPlayerMenu and, through
 * MenuToMenuConnection entries, jumps into neighbouring menus. Each frame, Update reads the
 * player's axes and buttons. MoveCursor steps the selection, skipping invalid cells and following
 * option redirects, and wraps or crosses into another menu when the step leaves the grid. Select
 * is the single point that updates the description, highlight and on-screen position. Accept or
 * Start activates the selected option, and Cancel jumps to the exit menu's exit position.
 * SetPlayer and Select must run before the first Update, which uses both the player and the
 * selected menu.
 */
using Rewired;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuCursor : PoolObject
{
    public Image cursorImage;
    public Sprite[] cursorSprites;

    private HapticsManager _hapticsManager;

    /// <summary>
    /// (-1,-1) means nothing is selected yet; Start logs an error if Select has not run by then.
    /// </summary>
    private Vector2i _selectedItem = new Vector2i(-1, -1);
    /// <summary>
    /// Stays (-1,-1) until SetExitMenu runs; OnBackButtonPressed does nothing while x is negative.
    /// </summary>
    private Vector2i _exitPosition = new Vector2i(-1, -1);

    protected BasePlayer _player;
    protected int _playerSlot;
    private MultiplayerDescription _description;
    private MultiPlayerMenu _selectedMenu;
    private MultiPlayerMenu _exitMenu;
    /// <summary>
    /// Menu and cell before the latest MoveStep. They are used to undo a redirect loop and as the
    /// option whose screen position GetBestMenuPosition measures from.
    /// </summary>
    private MultiPlayerMenu _preMovementMenu;
    private Vector2i _preMovementPosition;
    /// <summary>
    /// Axis values from the previous frame. A move fires only when an axis changes to a new
    /// non-zero value: holding right gives 0→1 (move) and then 1→1 (no move), while flipping 1→-1
    /// moves again.
    /// </summary>
    private int _lastHorizontal;
    private int _lastVertical;
    private bool _movementEnabled = true;
    /// <summary>
    /// Set by Exit and never cleared in this class; read through IsReadyToLeave.
    /// </summary>
    private bool _readyToLeave;

    private PlayersManager _playersManager;
    /// <summary>
    /// Holds the caller's list by reference, so RemoveMenuConnections removes entries from that
    /// same list.
    /// </summary>
    private List<MenuToMenuConnection> _menuConnections;

    protected override void Initialize()
    {
        base.Initialize();

        _hapticsManager = Managers.Haptics;
        _playersManager = Managers.Players;
    }

    private void Start()
    {
        if (_selectedItem.x < 0)
            Log.Err("Starting cursor position of menu " + this.name + " hasn't been initialized.");
    }

    protected virtual void Update()
    {
        if (_movementEnabled)
        {
            if (_selectedMenu.CanMove())
            {
                // Movement runs before button handling, so an Accept in the same frame activates
                // the newly selected option.
                MoveCursor();

                PlayerInput input = _player.GetInput();

                // DequeueButton consumes the press. Start is dequeued only when Accept was absent,
                // and Cancel only when neither was found.
                if (input.DequeueButton(InputActionEnum.Accept) != null || input.DequeueButton(InputActionEnum.Start) != null)
                {
                    _selectedMenu.OptionActivated(_selectedItem, _playerSlot);
                    UpdateDescription();
                }
                else if (input.DequeueButton(InputActionEnum.Cancel) != null)
                    OnBackButtonPressed();
            }
        }
    }

    public virtual void SetPlayer(int playerSlot)
    {
        _playerSlot = playerSlot;
        _player = _playersManager.GetPlayer(playerSlot);
        cursorImage.sprite = SpriteUtils.GetPlayerSlotSprite(cursorSprites, playerSlot);
    }

    public virtual void CreateDescription(MultiplayerDescription descriptionPrefab, Transform descriptionParent)
    {
        // The description takes this cursor's slot, so SetPlayer must run first.
        _description = Instantiate(descriptionPrefab, descriptionParent);
        _description.SetPlayerSlot(_playerSlot);
    }

    public MultiplayerDescription GetDescription()
    {
        return _description;
    }

    public MultiPlayerMenu GetSelectedMenu()
    {
        return _selectedMenu;
    }

    /// <summary>
    /// Select only highlights the new option. Callers that move away (MoveCursor,
    /// OnBackButtonPressed) unhighlight the previous option themselves.
    /// </summary>
    public void Select(MultiPlayerMenu menu, Vector2i position)
    {
        _selectedMenu = menu;
        _selectedItem = position;

        UpdateDescription();

        // Options are positioned before the cursor copies the selected option's world position.
        _selectedMenu.EnsureOptionsPositioned();
        _selectedMenu.HighlightOption(_selectedItem, true, _playerSlot);
        transform.position = _selectedMenu.GetOption(_selectedItem).transform.position;
    }

    public Vector2i GetSelectedItem()
    {
        return _selectedItem;
    }

    public void SetPosition(Vector2i position)
    {
        // Only logs an error and leaves the selection unchanged; Select is the method that moves
        // the cursor.
        Log.Err("SetPosition called with Vector2i parameter. Did you intend to call SelectItem?");
    }

    public void UpdateDescription()
    {
        // Cursors created without a description prefab have none, so for them this does nothing.
        if (_description != null)
        {
            BaseMenuOption option = _selectedMenu.GetOption(_selectedItem);
            _description.SetCommand(option.GetCommand(), _playerSlot);
        }
    }

    public void SetMovementEnabled(bool enabled, bool affectDescription = false)
    {
        _movementEnabled = enabled;
        cursorImage.enabled = enabled;

        // With affectDescription, the description is shown or hidden together with the cursor
        // image.
        if (affectDescription)
            _description.SetGameObjectActive(enabled);
    }

    public void SetExitMenu(MultiPlayerMenu menu)
    {
        _exitMenu = menu;
        // The exit position is cached here, so later changes to the menu's exit position are not
        // picked up.
        _exitPosition = menu.GetExitPosition();
    }

    public void SetMenuConnections(List<MenuToMenuConnection> connections)
    {
        _menuConnections = connections;
    }

    public void RemoveMenuConnections(MultiPlayerMenu menu)
    {
        // Iterates backwards so that RemoveAt does not shift entries not yet visited. Removes
        // every connection that has menu as either end.
        if (_menuConnections != null)
            for (int i = _menuConnections.Count - 1; i >= 0; i--)
                if (_menuConnections[i].from == menu || _menuConnections[i].to == menu)
                    _menuConnections.RemoveAt(i);
    }

    private void MoveCursor()
    {
        PlayerInput input = _player.GetInput();

        // Only one axis moves per frame; when both changed, horizontal wins.
        Vector2i axes = input.GetAxes();
        Vector2i previousSelectedItem = _selectedItem;
        MultiPlayerMenu previousMenu = _selectedMenu;
        if (axes.x != 0 && axes.x != _lastHorizontal)
            MoveCursor(axes.x * Vector2i.right, _selectedMenu.GetColumnCount());
        else if (axes.y != 0 && axes.y != _lastVertical)
            MoveCursor(axes.y * Vector2i.down, _selectedMenu.GetRowCount());

        // Only a real change of cell or menu unhighlights, vibrates and reselects. A move that
        // ends where it began, such as an undone redirect loop, has no effect.
        if (_selectedItem != previousSelectedItem || _selectedMenu != previousMenu)
        {
            // Uses previousMenu because the step may have crossed into another menu.
            previousMenu.HighlightOption(previousSelectedItem, false, _playerSlot);
            _hapticsManager.OnMenuMove(_playerSlot);
            Select(_selectedMenu, _selectedItem);
        }

        _lastHorizontal = axes.x;
        _lastVertical = axes.y;
    }

    /// <summary>
    /// Takes one step, then keeps stepping in the same direction while the cell is not a valid
    /// option for this player. counter counts the extra steps, and the loop also stops once counter
    /// exceeds maxSteps.
    /// </summary>
    protected virtual void MoveCursor(Vector2i movement, int maxSteps)
    {
        int counter = 0;
        MoveStep(movement);
        while (!_selectedMenu.IsValidOption(_selectedItem, _playerSlot) && counter <= maxSteps)
        {
            MoveStep(movement);
            counter++;
        }

        if (counter >= maxSteps)
            Log.Err("Could not move cursor to a valid position, from " + _selectedItem.ToString() + " in the direction of " + movement.ToString());
    }

    /// <summary>
    /// One step: save the undo point, advance, wrap or cross menus through LoopPosition, then
    /// follow redirects.
    /// </summary>
    private void MoveStep(Vector2i movement)
    {
        _preMovementMenu = _selectedMenu;
        _preMovementPosition = _selectedItem;

        _selectedItem += movement;
        LoopPosition(movement);

        bool foundValidOption = false;

        Vector2i preRedirectPosition = _selectedItem;
        BaseMenu preRedirectMenu = _selectedMenu;
        while (_selectedMenu.IsValidOption(_selectedItem, _playerSlot) && !foundValidOption)
        {
            // Redirect may rewrite _selectedItem by ref and returns true when it did. The new cell
            // is wrapped again, and the loop repeats until it reaches a non-redirecting option or
            // leaves valid cells.
            if (_selectedMenu.GetOption(_selectedItem).Redirect(ref _selectedItem, movement))
            {
                LoopPosition(movement);

                // Coming back to the first cell reached after the step means the redirects cycle,
                // so the whole step is undone to the pre-movement cell and menu.
                if (_selectedItem == preRedirectPosition && _selectedMenu == preRedirectMenu)
                {
                    Log.Err("Menu redirect loop at " + _selectedItem.ToString());
                    _selectedItem = _preMovementPosition;
                    _selectedMenu = _preMovementMenu;
                    foundValidOption = true;
                }
            }
            else
                foundValidOption = true;
        }
    }

    /// <summary>
    /// An invalid cell first tries the closest option in a menu connected in this direction. With
    /// no such menu, the current menu's own LoopPosition wraps the index.
    /// </summary>
    private void LoopPosition(Vector2i movement)
    {
        if (!_selectedMenu.IsValidOption(_selectedItem, _playerSlot))
        {
            MenuPosition menuPosition = GetBestMenuPosition(movement);
            if (menuPosition.menu != null)
            {
                _selectedMenu = menuPosition.menu;
                _selectedItem = menuPosition.position;
            }
            else
            {
                _selectedItem = _selectedMenu.LoopPosition(_selectedItem);
            }
        }
    }

    /// <summary>
    /// Keeps the candidate with the smallest orthogonal distance across all connections; ties keep
    /// the earlier connection because the comparison is strict. menu stays null when no connection
    /// applies.
    /// </summary>
    private MenuPosition GetBestMenuPosition(Vector2i direction)
    {
        MenuPosition result = new MenuPosition();
        if (_menuConnections != null)
        {
            for (int i = 0; i < _menuConnections.Count; i++)
            {
                MenuPosition menuPos = GetBestMenuPosition(direction, _menuConnections[i]);
                if (result.IsWorseThan(menuPos))
                    result = menuPos;
            }
        }

        return result;
    }

    /// <summary>
    /// A connection works both ways. With A→B in direction right, moving right in A targets B and
    /// moving left in B targets A. Any other case returns null.
    /// </summary>
    private MenuPosition GetBestMenuPosition(Vector2i direction, MenuToMenuConnection connection)
    {
        MenuPosition result = null;
        if (connection.direction == direction && connection.from == _selectedMenu)
            result = GetBestMenuPosition(connection.to, direction);
        else if (connection.direction == -direction && connection.to == _selectedMenu)
            result = GetBestMenuPosition(connection.from, direction);

        return result;
    }

    /// <summary>
    /// Scans only the edge of otherMenu facing the entry: moving right checks column 0 and moving
    /// left the last column; positive y checks row 0 and negative y the last row. Among
    /// non-redirect options it picks the one closest on the other axis. Example: leaving right from
    /// y=100 into options at y=80 and y=130 picks y=80 (20 against 30).
    /// </summary>
    private MenuPosition GetBestMenuPosition(MultiPlayerMenu otherMenu, Vector2i direction)
    {
        MenuPosition result = new MenuPosition();
        bool horizontal = direction.x != 0;
        // Measures from the option left by this step, because _selectedItem already points outside
        // the grid.
        Vector2 position = _preMovementMenu.GetOption(_preMovementPosition).GetPosition();
        Vector2i size = new Vector2i(otherMenu.GetColumnCount(), otherMenu.GetRowCount());
        Vector2i start = Vector2i.zero;
        Vector2i end = size - Vector2i.one;
        if (direction.x > 0)
            end.x = 0;
        else if (direction.x < 0)
            start.x = end.x;
        else if (direction.y > 0)
            end.y = 0;
        else if (direction.y < 0)
            start.y = end.y;

        Vector2i cell;
        for (cell.x = start.x; cell.x <= end.x; cell.x++)
        {
            for (cell.y = start.y; cell.y <= end.y; cell.y++)
            {
                BaseMenuOption option = otherMenu.GetOption(cell);
                if (!(option is RedirectMenuOption))
                {
                    Vector2 distance = position - option.GetPosition();
                    // Horizontal moves compare vertical offsets, and vertical moves compare
                    // horizontal offsets.
                    float orthoDist = Mathf.Abs(horizontal ? distance.y : distance.x);
                    if (orthoDist < result.bestOrthoDistance)
                    {
                        result.menu = otherMenu;
                        result.position = cell;
                        result.bestOrthoDistance = orthoDist;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Does nothing until SetExitMenu gives a non-negative exit position. Otherwise it jumps
    /// straight there, without going through MoveCursor.
    /// </summary>
    public virtual void OnBackButtonPressed()
    {
        if (_exitPosition.x >= 0)
        {
            Managers.Haptics.OnMenuMove(_playerSlot);
            _selectedMenu.HighlightOption(_selectedItem, false, _playerSlot);
            Select(_exitMenu, _exitPosition);
        }
    }

    /// <summary>
    /// Marks the cursor as done, stops its movement and hides the image and description, then
    /// returns Next.
    /// </summary>
    public virtual CommandResultEnum Exit()
    {
        _readyToLeave = true;
        SetMovementEnabled(false, true);

        return CommandResultEnum.Next;
    }

    public bool IsReadyToLeave()
    {
        return _readyToLeave;
    }

    private void OnEnable()
    {
        // Description visibility follows the cursor's enabled state.
        if (_description != null)
            _description.SetGameObjectActive(true);
    }

    private void OnDisable()
    {
        if (_description != null)
            _description.SetGameObjectActive(false);
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        // The description lives under its own parent, so it is destroyed explicitly before the
        // cursor goes back to the pool.
        if (_description != null)
            Destroy(_description.gameObject);
        base.Remove(reason);
    }

    /// <summary>
    /// Candidate target. The defaults mean nothing was found: null menu, position (-1,-1), and the
    /// largest distance, so any real option beats it.
    /// </summary>
    private class MenuPosition
    {
        public MultiPlayerMenu menu;
        public Vector2i position;
        public float bestOrthoDistance;

        public MenuPosition()
        {
            menu = null;
            position = Vector2i.one * -1;
            bestOrthoDistance = float.MaxValue;
        }

        public bool IsWorseThan(MenuPosition other)
        {
            // Only a strictly smaller distance wins; a null candidate never wins.
            return other != null && other.bestOrthoDistance < this.bestOrthoDistance;
        }
    }
}

/// <summary>
/// Directed link between two menus. MenuCursor also follows it backwards when moving opposite to
/// direction.
/// </summary>
public class MenuToMenuConnection
{
    public MultiPlayerMenu from;
    public MultiPlayerMenu to;
    public Vector2i direction;

    public MenuToMenuConnection(MultiPlayerMenu from, MultiPlayerMenu to, Vector2i direction)
    {
        this.from = from;
        this.to = to;
        this.direction = direction;
    }
}
