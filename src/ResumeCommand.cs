/// <summary>
/// Resume option that exits the given menu for the selecting player and returns Cancel as its
/// result.
/// </summary>
public class ResumeCommand : BaseCommand
{
    private BaseMenu _menu;

    public ResumeCommand(BaseMenu menu)
    {
        _menu = menu;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        _menu.Exit(playerSlot);
        return CommandResultEnum.Cancel;
    }

    public override string GetName()
    {
        return MenuStrings.Resume;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.ResumeDescription;
    }
}
