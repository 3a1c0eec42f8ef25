/// <summary>
/// Resumes a suspended run: it first restores the suspended save state, then moves the game flow to
/// the spaceship and returns Ok.
/// </summary>
class ContinueSuspendCommand : BaseCommand
{
	public ContinueSuspendCommand() : base()
	{
	}

	public override CommandResultEnum OnCommand(int playerSlot)
	{
		Managers.Save.SuspendRestore();
		Managers.GameFlow.ToSpaceship();
		return CommandResultEnum.Ok;
	}

	public override string GetName()
	{
		return MenuStrings.ContinueSuspend;
	}

	public override string GetDescription(int playerSlot)
	{
		return MenuStrings.ContinueSuspendDescription;
	}
}
