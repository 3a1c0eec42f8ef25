/*
 * Owns one pooled MenuCursor per player slot and an optional confirmation menu per slot, both
 * indexed by slot up to GameConstants.MaxPlayers. Cursors are created lazily by GetCursor or
 * EnsureCursorCreated. When autoCreateCursors is set, they are also created on enable and when a
 * player is created. Each new cursor gets the default menu, the exit menu and the current movement
 * state. Removing a player removes that slot's cursor and confirmation menu, and removing this
 * object removes all of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerMenuCursors : PoolObject
{
    public MenuCursor cursorPrefab;
    public MultiplayerDescription descriptionPrefab;
    public MultiPlayerConfirmMenu confirmMenuPrefab;
    /// <summary>
    /// When true, a cursor is made for each existing player on enable and for each later player
    /// through onPlayerCreated.
    /// </summary>
    public bool autoCreateCursors = true;
    /// <summary>
    /// Every new cursor starts on this menu at its default position. If it is missing, CreateCursor
    /// logs an error and the cursor has no selection.
    /// </summary>
    public MultiPlayerMenu defaultMenu;
    public MultiPlayerMenu exitMenu;

    public delegate void CursorDelegate(MenuCursor cursor);

    /// <summary>
    /// Remembered so that cursors created later start with the same movement state.
    /// </summary>
    private bool _movementEnabled = true;
    /// <summary>
    /// Indexed by player slot, so valid slots run from 0 to MaxPlayers-1.
    /// </summary>
    protected MenuCursor[] _cursors = new MenuCursor[GameConstants.MaxPlayers];
    private MultiPlayerConfirmMenu[] _confirmMenus = new MultiPlayerConfirmMenu[GameConstants.MaxPlayers];
    
    protected override void Preload(PoolManager pool, int instances = -1)
    {
        base.Preload(pool, instances);
        
        // Preloads MaxPlayers cursors, one per possible slot.
        pool.EnsurePreloaded(cursorPrefab, GameConstants.MaxPlayers);
    }

    private void OnEnable()
    {
        if (autoCreateCursors)
        {
            Managers.Event.onPlayerCreated += OnPlayerCreated;

            // Covers players that already exist; onPlayerCreated handles those created afterwards.
            Managers.Players.ForEachPlayer((BasePlayer player) =>
            {
                EnsureCursorCreated(player.GetState().playerSlot);
            });
        }
    }

    private void OnDisable()
    {
        if (!GameFlowManager.IsSceneClosing())
        {
            if (autoCreateCursors)
            {
                Managers.Event.onPlayerCreated -= OnPlayerCreated;
            }
        }
    }

    public void EnableMovement(bool enable)
    {
        _movementEnabled = enable;

        // Ensure each cursor has the appropriate state.
        for (int i = 0; i < _cursors.Length; i++)
            if (_cursors[i] != null)
                _cursors[i].SetMovementEnabled(enable);
    }

    public CommandResultEnum ExitMenu(int playerSlot)
    {
        return _cursors[playerSlot].Exit();
    }

    public bool AllReadyToLeave()
    {
        bool allReadyToLeave = true;

        // The loop stops at the first cursor that is not ready. With no cursors at all, the result
        // is true.
        for (int i = 0; i < _cursors.Length && allReadyToLeave; i++)
            if (_cursors[i] != null)
                if (!_cursors[i].IsReadyToLeave())
                    allReadyToLeave = false;

        return allReadyToLeave;
    }

    public void SelectMenu(int playerSlot, MultiPlayerMenu menu, Vector2i position)
    {
        _cursors[playerSlot].Select(menu, position);
        transform.SetAsLastSibling(); // Workaround to amend cases when menu or cursor is not being shown after option is pressed (might not work after hierarchy reordering)
    }

    public void EnableMovement(int playerSlot, bool enable, bool affectDescription = false)
    {
        GetCursor(playerSlot).SetMovementEnabled(enable, affectDescription);
    }

    public void UpdateDescriptions()
    {
        ForEachCursor((MenuCursor x) => { x.UpdateDescription(); });
    }

    public void RequestConfirmation(MultiPlayerMenu menu, IConfirmationNeededCommand command, int playerSlot)
    {
        // Needs the slot's cursor to have been created with confirmMenuPrefab set, because
        // confirmation menus are only instantiated in CreateCursor.
        _confirmMenus[playerSlot].TransitionFrom(menu, command, playerSlot);
    }

    private void OnPlayerCreated(BasePlayer player, SpawnCauseEnum origin)
    {
        EnsureCursorCreated(player.GetState().playerSlot);
    }

    public MenuCursor GetCursor(int playerSlot)
    {
        // Getting a cursor creates it if it is missing.
        EnsureCursorCreated(playerSlot);
        return _cursors[playerSlot];
    }

    public void EnsureCursorCreated(int playerSlot)
    {
        if (_cursors[playerSlot] == null)
            CreateCursor(playerSlot);
    }

    private void CreateCursor(int playerSlot)
    {
        MenuCursor cursor = _pool.PopFromPool<MenuCursor>(cursorPrefab, transform);
        _cursors[playerSlot] = cursor;
        cursor.ResetScale();
        // SetPlayer runs before CreateDescription and Select, so the description and the highlight
        // use the right slot.
        cursor.SetPlayer(playerSlot);
        if (descriptionPrefab != null)
            cursor.CreateDescription(descriptionPrefab, transform);

        if (defaultMenu != null)
            cursor.Select(defaultMenu, defaultMenu.GetDefaultPosition());
        else
            Log.Err("Default menu null when initializing cursor " + cursor.name + ". Ensure that a default menu is set on the MultiplayerMenuCursors object (" + this.name + ") either in the editor, or from code.");

        if (exitMenu != null)
            cursor.SetExitMenu(exitMenu);

        cursor.SetMovementEnabled(_movementEnabled);

        // A slot's confirmation menu is created once, placed beside this object, and reused if the
        // cursor is recreated.
        if (confirmMenuPrefab != null && _confirmMenus[playerSlot] == null)
        {
            _confirmMenus[playerSlot] = Instantiate(confirmMenuPrefab, transform.parent);
            _confirmMenus[playerSlot].SetGameObjectActive(false);
        }

        // When the player is removed, this slot's cursor and confirmation menu are removed too;
        // each cursor creation adds one subscription.
        Managers.Players.GetPlayer(playerSlot).onRemoving += OnRemovingPlayer;
    }

    public void ForEachCursor(CursorDelegate action)
    {
        for (int i = 0; i < _cursors.Length; i++)
            if (_cursors[i] != null)
                action(_cursors[i]);
    }

    public override void Remove(RemoveReasonEnum reason)
    {
        // Goes through every slot, including empty ones, which RemoveCursor skips.
        for (int i = 0; i < _cursors.Length; i++)
            RemoveCursor(i, reason);

        base.Remove(reason);
    }

    private void OnRemovingPlayer(BasePlayer player, RemoveReasonEnum reason)
    {
        RemoveCursor(player.GetState().playerSlot, reason);
    }

    private void RemoveCursor(int slot, RemoveReasonEnum reason)
    {
        if (_cursors[slot] != null)
        {
            _cursors[slot].Remove(reason);
            // The slot is nulled so that EnsureCursorCreated builds a fresh cursor if the player
            // comes back.
            _cursors[slot] = null;
        }

        if (_confirmMenus[slot] != null)
        {
            Destroy(_confirmMenus[slot]);
            _confirmMenus[slot] = null;
        }
    }
}
