/*
 * Base class for grid menus shared by several players through a cursors object. Initialize asks
 * the subclass for rows and columns, then fills _options with rows × columns empty slots so
 * options can be placed by ordinal. Menus form a chain: TransitionFrom records the parent, and
 * Exit either returns to it or, on the root menu, lets the cursors decide whether the scene ends.
 * While enabled, the menu re-anchors itself for its player slot on every UI scale change.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class MultiPlayerMenu : BaseMenu
{
    public bool isMultiplayer = true;
    /// <summary>
    /// When true, the parent is hidden on entry and shown again when this menu exits.
    /// </summary>
    public bool disablePreviousMenu = true;

    public MultiplayerMenuCursors cursors;

    public MultiplayerAnchors multiplayerAnchors;

    public MenuAreaBorder areaBorderPrefab;

    private BaseMenu _parentMenu;

    protected int _playerSlot;

    private GameObject _optionsContainer;

    // Protected methods

    protected abstract void InitializeSize();

    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);

        pool.EnsurePreloaded(areaBorderPrefab);
    }
    protected override void Initialize()
    {
        base.Initialize();

        // InitializeSize must set _rows and _columns before the slot list is filled below.
        InitializeSize();

        _optionsContainer = Instantiate(_canvasManager.emptyContainer, transform);
        _optionsContainer.name = "Options";

        // Example: 1 row × 2 columns adds two nulls, making ordinals 0 and 1 valid for
        // CreateOptionInOverallPosition.
        for (var i = 0; i < _rows; i++)
            for (var j = 0; j < _columns; j++)
                _options.Add(null);
    }
    public void SetCursors(MultiplayerMenuCursors cursors)
    {
        this.cursors = cursors;
    }

    protected override void Start()
    {
        base.Start();
        Refresh();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (cursors != null)
            cursors.SetGameObjectActive(true);

        Managers.Event.onPlayerUIScaleChanged += OnPlayerUIScaleChanged;
    }
    protected override void OnDisable()
    {
        base.OnDisable();

        if (cursors != null)
            cursors.SetGameObjectActive(false);

        if (!GameFlowManager.IsSceneClosing())
            Managers.Event.onPlayerUIScaleChanged -= OnPlayerUIScaleChanged;
    }

    protected void InitializeScaleAndAnchors()
    {
        multiplayerAnchors.ApplyScaleAndAnchors(_rectTransform, _playerSlot);
    }

    // On Events methods

    private void OnPlayerUIScaleChanged(PlayerUIScaleEnum scale)
    {
        InitializeScaleAndAnchors();
    }

    // Overriden methods
    protected override void PositionOptions()
    {
        // Scale and anchors are applied for the player slot before the base layout positions the
        // options.
        InitializeScaleAndAnchors();
        base.PositionOptions();
    }

    // Public methods

    public T CreateOptionInAreaPosition<T>(T optionPrefab, MenuArea area, int areaPosition) where T : BaseMenuOption
    {
        return CreateOptionInOverallPosition(optionPrefab, LocalOrdinalToGlobalOrdinal(area, areaPosition));
    }
    public T CreateOptionInOverallPosition<T>(T optionPrefab, int position) where T : BaseMenuOption
    {
        var option = Instantiate(optionPrefab, _optionsContainer.transform);
        // Every new option starts unhighlighted, with slot -1.
        option.OnHighlighted(false, -1);

        // Placing a second option at an occupied ordinal logs an error and replaces the earlier
        // one. A position outside rows × columns makes the list indexer throw.
        if (_options[position] != null)
        {
            Log.Err("Overwriting menu option at " + OrdinalToCoords(position) + "; " + _options[position].name + " replaced with " + option.name);
            Destroy(_options[position]);
        }

        _options[position] = option;
        _optionsPositioned = false;

        return option;
    }

    public void HighlightOption(Vector2i position, bool highlighted, int playerSlot)
    {
        GetOption(position).OnHighlighted(highlighted, playerSlot);
    }
    public void OptionActivated(Vector2i position, int playerSlot)
    {
        var result = GetOption(position).OnActivated(playerSlot);
        // The command's result for that player is forwarded to haptics.
        Managers.Haptics.OnMenuCommand(result, playerSlot);
    }
    public override CommandResultEnum Exit(int playerSlot)
    {
        CommandResultEnum result;
        
        // On a sub-menu, exit always reports Cancel, closes this menu and shows the parent again
        // if it was hidden on entry.
        if (!IsRootMenu())
        {
            result = CommandResultEnum.Cancel;
            Managers.Haptics.OnMenuCommand(result, playerSlot);

            CloseMenu();

            if (disablePreviousMenu)
                _parentMenu.SetGameObjectActive(true);
        }
        else
        {
            // On the root menu the cursors decide. The menu closes and the scene ends only when
            // the result is Next and every player is ready to leave.
            result = cursors.ExitMenu(playerSlot);

            if (result == CommandResultEnum.Next && cursors.AllReadyToLeave())
            {
                CloseMenu();
                Managers.Scene.OnSceneEnded();
            }
        }

        return result;
    }
    protected virtual void CloseMenu()
    {
        SetGameObjectActive(false);
    }
    public override void TransitionFrom(BaseMenu previousMenu)
    {
        _parentMenu = previousMenu;

        if (disablePreviousMenu)
            previousMenu.SetGameObjectActive(false);

        SetGameObjectActive(true);
    }
    public bool IsRootMenu()
    {
        return _parentMenu == null;
    }
    public void AddAreaBorder(MenuArea area, string title)
    {
        _pool.PopFromPool(areaBorderPrefab, transform).Initialize(this, area, title);
    }
    public override void RequestConfirmation(IConfirmationNeededCommand command, int playerSlot)
    {
        cursors.RequestConfirmation(this, command, playerSlot);
    }
    public override void UpdateDescription()
    {
        cursors.UpdateDescriptions();
    }

    public int LocalOrdinalToGlobalOrdinal(MenuArea area, int itemSlot)
    {
        // The area turns the item slot into global coordinates, which are then converted to a grid
        // ordinal.
        return CoordsToOrdinal(area.LocalOrdinalToGlobalCoods(itemSlot), true);
    }
    public virtual Vector2i GetDefaultPosition()
    {
        return Vector2i.zero;
    }
    public virtual Vector2i GetExitPosition()
    {
        // The default exit position is Vector2i.one negated, negative on both axes.
        return Vector2i.one * -1;
    }
}
