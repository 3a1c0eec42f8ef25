/// <summary>
/// Selector for the run-history multiplayer filter. It hands each cycled value to the run-history
/// menu and gives Any, SinglePlayer and MultiPlayer their own descriptions.
/// </summary>
public class PastRunMultiplayerFilterCommand : EnumSelectorCommand<MultiplayerFilterEnum>
{
    protected RunHistoryMenu _menu;

    public PastRunMultiplayerFilterCommand(RunHistoryMenu menu)
    {
        _menu = menu;

        RefreshOption();
    }

    protected override CommandResultEnum Cycle(int direction)
    {
        CommandResultEnum result = base.Cycle(direction);
        // The menu is updated after every cycle, including one the base reports as failed.
        _menu.SetFilterByMultiplayer(GetSelectedEnum());
        return result;
    }

    public override string GetName()
    {
        return MenuStrings.FilterByMultiplayerOption;
    }

    public override string GetDescription(MultiplayerFilterEnum filter)
    {
        string description = string.Empty;
        // Any other value gets an empty description.
        switch (filter)
        {
            case MultiplayerFilterEnum.Any:
                description = MenuStrings.FilterByMultiplayerDescription_Any;
                break;
            case MultiplayerFilterEnum.SinglePlayer:
                description = MenuStrings.FilterByMultiplayerDescription_SinglePlayer;
                break;
            case MultiplayerFilterEnum.MultiPlayer:
                description = MenuStrings.FilterByMultiplayerDescription_Multiplayer;
                break;
        }
        return description;
    }
}
