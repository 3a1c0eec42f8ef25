/// <summary>
/// Row for one player. Choosing it swaps that player's input method with whichever method last
/// pressed accept. It then refreshes the whole menu so every row shows its new method.
/// </summary>
public class ReassignPlayerInputCommand : BaseMultiTextCommand
{
    private BaseMenu _menu;
    private BasePlayer _player;

    public ReassignPlayerInputCommand(BaseMenu menu, BasePlayer player)
    {
        _menu = menu;
        _player = player;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        Managers.Players.SwapInputMethods(_player.GetInputMethod(), Managers.Input.GetLastAcceptInputMethod());

        _menu.Refresh();

        return CommandResultEnum.Ok;
    }

    public override string GetText(int textIndex)
    {
        string text = string.Empty;
        switch (textIndex)
        {
            case 0: // player number
                // Player slots start at 0, so slot 0 is shown as number 1. Text indices other than
                // 0 and 1 give an empty string.
                text = string.Format(MenuStrings.PlayerPlusNumber, _player.GetState().playerSlot + 1);
                break;
            case 1: // input method
                text = LocalizationUtils.GetInputMethodName(_player.GetInput().GetMethod());
                break;
        }
        return text;
    }

    public override string GetDescription(int playerSlot)
    {
        return string.Format(MenuStrings.ReassignPlayerInputDescription, _player.GetState().playerSlot + 1);
    }
}
