/*
 * Provides defaults for every menu option hook, so a subclass overrides only what it uses.
 * Highlight and refresh do nothing. Activation returns CommandResultEnum.None, and movement and
 * redirect report false. Only command-based options may take a command: the default Initialize and
 * GetCommand throw, naming the option in the message.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseMenuOption : PoolObject
{
    // Virtual methods

    public virtual void Initialize(ICommand command)
    {
        throw new NotImplementedException("Attempted to assign a command to a menu option that doesn't take one ('" + name + "'.");
    }
    public virtual ICommand GetCommand()
    {
        throw new NotImplementedException("Attempted to obtain command from a menu option that doesn't take one ('" + name + "'.");
    }
    public virtual void OnHighlighted(bool highlighted, int playerSlot)
    {
    }
    public virtual CommandResultEnum OnActivated(int playerSlot)
    {
        return CommandResultEnum.None;
    }
    public virtual void Refresh()
    {
    }

    public virtual bool ProcessHorizontalMovement(int playerSlot, int horizontal)
    {
        return false;
    }
    public virtual bool ProcessVerticalMovement(int playerSlot, int vertical)
    {
        return false;
    }
    public virtual bool Redirect(ref Vector2i position, Vector2i movement)
    {
        return false;
    }

    public virtual void SetPosition(BaseMenu menu, Vector2i menuPosition, Vector2 anchorOffset)
    {

    }

    /// <summary>
    /// Options count as selectable for any player unless a subclass overrides this.
    /// </summary>
    public virtual bool IsSelectable(int playerSlot) { return true; }
}
