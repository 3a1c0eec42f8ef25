/*
 * Shows a two-column yes/no prompt on behalf of one player: column 0 is yes and column 1 is no.
 * TransitionFrom anchors the prompt to that player's slot, shows the command's message and stops
 * that player's cursor movement in the parent menu. It then selects yes or no as the command asks.
 * OnConfirmation runs the command only on yes, hides the prompt, restores the parent cursor's
 * movement and returns the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiPlayerConfirmMenu : MultiPlayerMenu
{
    public BaseMenuOption textOptionPrefab;

    public Text confirmationMessage;

    public Vector2 yesAnchorOffset;
    public Vector2 noAnchorOffset;

    private IConfirmationNeededCommand _command;
    private MultiplayerMenuCursors _parentCursors;

    protected override void Initialize()
    {
        base.Initialize();

        CreateConfirmOption(true, 0);
        CreateConfirmOption(false, 1);
    }
    public override Vector2 GetAnchorOffset(Vector2i position)
    {
        // Column 0 uses the yes offset; any other column uses the no offset.
        return position.x != 0 ? noAnchorOffset : yesAnchorOffset;
    }
    private void CreateConfirmOption(bool confirm, int position)
    {
        this.CreateOptionInOverallPosition<BaseMenuOption>(textOptionPrefab, position).Initialize(new YesNoCommand(confirm, this));
    }

    // Interface
    public void TransitionFrom(MultiPlayerMenu parentMenu, IConfirmationNeededCommand command, int playerSlot)
    {
        base.TransitionFrom(parentMenu);
        // The slot is set before InitializeScaleAndAnchors, which anchors the prompt for this
        // player.
        _playerSlot = playerSlot;
        InitializeScaleAndAnchors();

        _command = command;
        _parentCursors = parentMenu.cursors;
        confirmationMessage.text = command.GetConfirmationMessage(playerSlot);

        // The parent's cursor movement for this player stays off until OnConfirmation turns it
        // back on.
        _parentCursors.EnableMovement(playerSlot, false, true);
        SetGameObjectActive(true);

        cursors.GetCursor(playerSlot).Select(this, new Vector2i(_command.SelectYesByDefault() ? 0 : 1, 0));
    }
    public override CommandResultEnum OnConfirmation(bool performCommand, int playerSlot)
    {
        // Declining returns Cancel without calling the command.
        var result = performCommand ? _command.OnConfirmation(playerSlot) : CommandResultEnum.Cancel;

        SetGameObjectActive(false);
        _parentCursors.EnableMovement(playerSlot, true, true);

        return result;
    }

    protected override void InitializeSize()
    {
        _columns = 2;
        _rows = 1;
    }
    public override MenuTypeEnum GetMenuType() { return MenuTypeEnum.MultiPlayerConfirm; }
    /// <summary>
    /// Exiting targets the no answer at (1, 0).
    /// </summary>
    public override Vector2i GetExitPosition() { return new Vector2i(1, 0); }
}
