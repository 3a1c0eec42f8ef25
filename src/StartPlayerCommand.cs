/// <summary>
/// Menu entry that lets a new controller join. It starts a player for the input method of the last
/// accept press, unless a player already uses that method. In that case it records the owner so the
/// description shows an in-use message once.
/// </summary>
public class StartPlayerCommand : BaseCommand
{
    private int _alreadyUsedPlayerSlot = -1;
    private InputMethodEnum _alreadyUsedInputMethod;

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        var result = CommandResultEnum.Fail;

        // The input method comes from the input manager's last accept, not from the playerSlot
        // argument.
        var inputMethod = Managers.Input.GetLastAcceptInputMethod();
        var player = Managers.GameState.GetPlayerStateByInputMethod(inputMethod);
        if (player == null)
        {
            Managers.Pause.CloseNewInputMenu();
            Managers.Players.StartPlayer(inputMethod);
            result = CommandResultEnum.Ok;
        }
        else
        {
            _alreadyUsedPlayerSlot = player.playerSlot;
            _alreadyUsedInputMethod = inputMethod;
            RefreshOption();
        }

        return result;
    }

    public override string GetName()
    {
        return MenuStrings.StartPlayerOption;
    }

    public override string GetDescription(int playerSlot)
    {
        string message;

        if (_alreadyUsedPlayerSlot >= 0)
        {
            message = string.Format(MenuStrings.ControllerInUse, (_alreadyUsedPlayerSlot + 1).ToString(), LocalizationUtils.GetInputMethodName(_alreadyUsedInputMethod));
            // Reading the in-use message resets both fields, so the next description request shows
            // the default text.
            _alreadyUsedPlayerSlot = -1;
            _alreadyUsedInputMethod = InputMethodEnum.Undefined;
        }
        else
        {
            message = MenuStrings.StartPlayerDescription;
        }

        return message;
    }
}
