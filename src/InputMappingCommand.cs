/*
 * A menu row for rebinding one action direction, identified by action id and axis range, within a
 * given controller map. The constructor caches the labels, the symbols and both description texts.
 * Refresh looks up the map's first element bound to the same action and pole. Confirming asks the
 * menu to start a remap with that binding. It also sets a one-shot flag that makes the next
 * description ask for new input and hides the bound button name.
 */
using Rewired;

public class InputMappingCommand : BaseMultiTextCommand
{
    private InputMappingMenu _menu;
    private ControllerMap _playerControllerMap;
    private string _label;
    private string _longName;
    private string _actionSymbol;
    private string _buttonSymbol;
    private string _actionDescription;
    private string _enterNewInputDescription;
    private int _actionId;
    private AxisRange _axisRange;
    private Pole _axisPole;
    private ActionElementMap _customBinding;
    private bool _shouldDisplayEnterNewInput;

    public InputMappingCommand(int actionId, AxisRange axis, InputMappingMenu menu, ControllerMap playerControllerMap)
    {
        _axisRange = axis;
        _actionId = actionId;
        _menu = menu;
        _playerControllerMap = playerControllerMap;
        _label = InputDisplayUtils.GetActionShortName(actionId, axis, false);
        _longName = InputDisplayUtils.GetActionLongName(actionId, axis, true);
        _actionSymbol = InputDisplayUtils.GetSymbol(actionId, axis, true);
        _buttonSymbol = InputDisplayUtils.GetSymbol(actionId, axis, false);

        _actionDescription = string.Format(InputStrings.ChangeBindingDescription, _longName);
        _enterNewInputDescription = string.Format(InputStrings.EnterNewBinding, _longName);
        // This pole is what IsSameBinding compares against each element's axis contribution.
        _axisPole = InputUtils.AxisToPole(axis);
        RefreshOption();
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        _shouldDisplayEnterNewInput = true;
        RefreshOption();

        // If the menu refuses the remap, Fail is returned, but the prompt flag set above stays set
        // until the description is next read.
        if (!_menu.OnRemapInput(this, _actionId, _axisRange, _customBinding))
        {
            return CommandResultEnum.Fail;
        }

        return CommandResultEnum.Ok;
    }

    public override string GetName()
    {
        return _label;
    }

    public override string GetDescription(int playerSlot)
    {
        string description;
        if (_shouldDisplayEnterNewInput)
        {
            description = _enterNewInputDescription;
            // The flag is cleared on the first description read, so the prompt shows once and
            // later reads return the normal text and the button name again.
            _shouldDisplayEnterNewInput = false;
        }
        else
        {
            description = _actionDescription;
        }
        return description;
    }

    private string GetButtonName()
    {
        string buttonName = string.Empty;
        // No button name is shown while the prompt flag is set or when the map has no matching
        // binding.
        if (!_shouldDisplayEnterNewInput && _customBinding != null)
        {
            buttonName = _buttonSymbol;
        }
        return buttonName;
    }

    public override string GetText(int textIndex)
    {
        string text = string.Empty;
        switch (textIndex)
        {
            case 0:
                text = _actionSymbol;
                break;
            case 1:
                text = _label;
                break;
            case 2:
                text = GetButtonName();
                break;
        }
        return text;
    }

    public override void Refresh()
    {
        base.Refresh();

        _customBinding = _playerControllerMap.GetFirstElementMapMatch(IsSameBinding);
    }

    private bool IsSameBinding(ActionElementMap binding)
    {
        return binding.actionId == _actionId && binding.axisContribution == _axisPole;
    }
}
