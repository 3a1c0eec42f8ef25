/// <summary>
/// Placeholder entry for when nothing is left to buy. It carries the module manager's large
/// sold-out icon, an empty title and a sold-out description, and always fails when run.
/// </summary>
class UnlockSoldOutCommand : BaseCommand
{
    public UnlockSoldOutCommand()
        : base(Managers.Module.GetSoldOutIcon(large: true))
    {
    }

    public override string GetDescriptionTitle(int playerSlot)
    {
        return string.Empty;
    }

    public override string GetDescription(int playerSlot)
    {
        return MenuStrings.SoldOut;
    }

    public override CommandResultEnum OnCommand(int playerSlot)
    {
        return CommandResultEnum.Fail;
    }
}
