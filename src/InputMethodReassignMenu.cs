/// <summary>
/// Submenu listing one reassign row per current player plus a back row, rebuilt on every
/// transition. Exiting hides it and closes both the new-input menu and the pause menu, and always
/// reports Ok.
/// </summary>
public class InputMethodReassignMenu : SubMenu
{
    // unity-set
    public BaseMenuOption playerInputOptionPrefab;
    public BaseMenuOption backOptionPrefab;

    private PlayersManager _playersManager;

    protected override void Initialize()
    {
        base.Initialize();

        _playersManager = Managers.Players;
    }

    public override void TransitionFrom(BaseMenu previousMenu)
    {
        base.TransitionFrom(previousMenu);

        ClearOptions();

        // Rows follow the order GetPlayers returns.
        var players = _playersManager.GetPlayers();

        for (int i = 0; i < players.Count; i += 1)
        {
            AddOptionFromPrefab(playerInputOptionPrefab, new ReassignPlayerInputCommand(this, players[i]));
        }

        // The back row runs a ResumeCommand rather than a plain back action.
        AddOptionFromPrefab(backOptionPrefab, new ResumeCommand(this));

        base.Start();
    }

    /// <summary>
    /// Required, do not delete.
    /// </summary>
    public override bool CanMove()
    {
        return true;
    }

    public override CommandResultEnum Exit(int playerSlot)
    {
        SetGameObjectActive(false);
        Managers.Pause.CloseNewInputMenu();
        Managers.Pause.ClosePauseMenu();

        return CommandResultEnum.Ok;
    }

    public override MenuTypeEnum GetMenuType()
    {
        return MenuTypeEnum.ReassignInputs;
    }
}
