/*
 * Wraps an ICommand in a menu option. Initialize links the option to the command, then activation,
 * refresh, movement input and selectability are forwarded to it. A selection mark is shown while
 * the option is highlighted. Initialize must run before any forwarding method, since they use
 * _command without a null check. The option places itself on the menu grid by anchoring between
 * neighbouring cells.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class CommandMenuOption : BaseMenuOption
{
    public Image selectionMark;

    protected ICommand _command;

    // Public methods

    public override void Initialize(ICommand command)
    {
        _command = command;
        _command.SetOption(this);

        // In the editor the GameObject is renamed after the command type, for example to its class
        // name.
        if (Application.isEditor)
            name = _command.GetType().Name;

        // The command is bound to this option before its first Refresh.
        Refresh();
    }

    // Overriden methods

    public override void OnPop(bool isNew)
    {
        base.OnPop(isNew);

        // Every time the option is taken from the pool its highlight is cleared, with slot -1, so
        // a reused option never shows a stale selection mark.
        OnHighlighted(false, -1);
    }

    public override void OnHighlighted(bool highlighted, int playerSlot)
    {
        if (selectionMark != null)
            selectionMark.enabled = highlighted;
    }
    public override CommandResultEnum OnActivated(int playerSlot)
    {
        return _command.OnCommand(playerSlot);
    }
    public override ICommand GetCommand()
    {
        return _command;
    }
    public override void Refresh()
    {
        _command.Refresh();
    }

    public override bool ProcessHorizontalMovement(int playerSlot, int horizontal)
    {
        return _command.ProcessHorizontalMovement(playerSlot, horizontal);
    }
    public override bool ProcessVerticalMovement(int playerSlot, int vertical)
    {
        return _command.ProcessVerticalMovement(playerSlot, vertical);
    }
    public override bool Redirect(ref Vector2i position, Vector2i movement)
    {
        return false;
    }

    public override void SetPosition(BaseMenu menu, Vector2i menuPosition, Vector2 anchorOffset)
    {
        gameObject.ResetScale();
        SetAnchors(GetAnchor(menu, menuPosition, anchorOffset, false), GetAnchor(menu, menuPosition, anchorOffset, true), true, false);
    }

    // Protected methods
    protected virtual Vector2 GetAnchor(BaseMenu menu, Vector2i menuPosition, Vector2 anchorOffset, bool isMaxAnchor)
    {
        // The min anchor is taken from the cell shifted by Vector2i.up and the max anchor from the
        // cell shifted by Vector2i.right. Each then gets anchorOffset, so the option spans from
        // one neighbour's anchor to the other's.
        menuPosition = menuPosition + (isMaxAnchor ? Vector2i.right : Vector2i.up);
        return menu.GetOptionAnchor(menuPosition) + anchorOffset;
    }

    public override bool IsSelectable(int playerSlot) { return GetCommand().IsSelectable(playerSlot); }
}
