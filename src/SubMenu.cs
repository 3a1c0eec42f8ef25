using UnityEngine;

/// <summary>
/// Base implementation for normal, single player-driven menus that have a way to come back to the previous one.
/// These menus are instantiated from other menus and coroutines are used to transition between them.
/// </summary>
public abstract class SubMenu : SinglePlayerMenu {

    /// <summary>
    /// Offset of the Back option with respect to its normally corresponding position, in pixels.
    /// </summary>
    [Tooltip("Offset of the Back option with respect to its normally corresponding position, in pixels.")]
    public Vector2 backOptionOffset = new Vector2(0f, 0f);

    /// <summary>
    /// Reference to the menu to be activated when this one is backed out of.
    /// </summary>
    protected BaseMenu _parentMenu;

    /// <summary>
    /// Reference to the Back option of this menu, for catering special placement it may need.
    /// </summary>
    protected BaseMenuOption _backOption;

    /// <summary>
    /// Sets the parent menu reference. If we are using the prefab approach, this should be called after the menu is
    /// instantiated.
    /// </summary>
    protected virtual void SetParentMenu(BaseMenu parentMenu) {
        // The menu is initialized before the parent is stored, so a menu made from a prefab is
        // usable right after SetParentMenu.
        EnsureInitialized();
        _parentMenu = parentMenu;
    }

    public BaseMenu GetRootMenu() {
        BaseMenu root = _parentMenu;
        // The loop climbs until it reaches a non-SubMenu parent. It returns null if the chain ends
        // at a SubMenu that has no parent.
        while (root is SubMenu subMenu) {
            root = subMenu._parentMenu;
        }
        return root;
    }

    protected void AddBackOption(
        BaseMenuOption optionPrefab, bool ensureFirstColumn = true, Sprite icon = null
    ) {
        _backOption = AddOptionFromPrefab(optionPrefab, new BackCommand(this, icon), ensureFirstColumn);
        // A new row is closed after Back, so options added later start on a fresh row.
        NewRow();
    }

    protected override void PositionOptions() {
        base.PositionOptions();
        if (_backOption != null) {
            // This replaces the anchoredPosition that base positioning assigned. It is not added
            // on top of it.
            _backOption.GetComponent<RectTransform>().anchoredPosition = backOptionOffset;
        }
    }

    public override void TransitionFrom(BaseMenu previousMenu) {
        // The order matters here: the previous menu is hidden and the parent link is set before
        // this menu is shown and refreshed. The selection is reset last, so the description
        // reflects the first option.
        previousMenu.SetGameObjectActive(false);
        SetParentMenu(previousMenu);
        SetGameObjectActive(true);
        Refresh();
        ResetSelection();
    }

    public override CommandResultEnum Exit(int playerSlot) {
        SetGameObjectActive(false);
        _parentMenu.SetGameObjectActive(true);
        return CommandResultEnum.Cancel;
    }

    /// <summary>
    /// Checks that the menu comes from the title screen, in which case options that can only be setup from there
    /// become available. For other menus, this info comes from the parent.
    /// </summary>
    public override bool IsFromMainMenu() {
        return _parentMenu != null ? _parentMenu.IsFromMainMenu() : base.IsFromMainMenu();
    }

    public override void UpdateDescription() {
        base.UpdateDescription();
        if (_parentMenu != null) {
            // The parent's description is also refreshed, so its panel stays in step while the
            // submenu is open.
            _parentMenu.UpdateDescription();
        }
    }
}
