/*
 * Wraps another command and shows it greyed out while refusing to act on it. Refresh copies the
 * wrapped command's name through Disable and, when the wrapped command is a CycleCommand, its
 * selected option as well. It builds the description from the given reason, optionally preceded by
 * the wrapped command's own description. Confirming always returns Fail, and horizontal input on a
 * wrapped cycle command only plays fail haptics. The icon is the wrapped command's icon, drawn
 * with the canvas manager's disabled material.
 */
using UnityEngine;

public class DisabledCommand : BaseMultiTextCommand
{
    private CanvasManager _canvasManager;
    private string _name;
    private string _selectedOption;
    private string _description;
    private bool _isCycle;
    private ICommand _underlyingCommand;
    private string _disableReason;
    private bool _addOriginalDescription;

    public DisabledCommand(ICommand underlyingCommand, string disableReason, bool addOriginalDescription = false)
    {
        _canvasManager = Managers.Canvas;
        _underlyingCommand = underlyingCommand;
        _disableReason = disableReason;
        _addOriginalDescription = addOriginalDescription;
        RefreshOption();
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        return CommandResultEnum.Fail;
    }

    public override bool ProcessHorizontalMovement(int playerSlot, int horizontal)
    {
        if (_isCycle)
        {
            Managers.Haptics.OnMenuCommand(CommandResultEnum.Fail, playerSlot);
        }
        return _isCycle;
    }

    public override string GetName()
    {
        return _name;
    }

    public override string GetDescriptionTitle(int playerSlot)
    {
        return _name;
    }

    public override string GetDescription(int playerSlot)
    {
        return _description;
    }


    public override string GetText(int textIndex)
    {
        string text = string.Empty;
        switch (textIndex)
        {
            case 0:
                text = _name;
                break;
            case 1:
                text = _selectedOption;
                break;
        }
        return text;
    }

    public override void Refresh()
    {
        // The getters return these cached strings, which change only when Refresh runs again.
        _name = _underlyingCommand.GetName().Disable();
        if (_underlyingCommand is CycleCommand cycleCommand)
        {
            _isCycle = true;
            _selectedOption = cycleCommand.GetSelectedOption().Disable();
        }

        _description = _disableReason;
        if (_addOriginalDescription)
        {
            // The wrapped description is always read for player slot 0, and the reason is placed
            // on a new line below it.
            _description = _underlyingCommand.GetDescription(0) + "\n" + _description;
        }
        base.Refresh();
    }

    public override Sprite GetIcon()
    {
        return _underlyingCommand.GetIcon();
    }

    public override Material GetMaterial()
    {
        return _canvasManager.disabledIconMaterial;
    }
}
