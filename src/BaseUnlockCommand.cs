/// <summary>
/// Handles an unlock paid for in cores. The request is allowed only when the cost is affordable.
/// After confirmation, the cost is deducted, the subclass's unlock runs and the unlocks menu is
/// refreshed.
/// </summary>
public abstract class BaseUnlockCommand : BaseConfirmationNeededCommand
{
	private UnlocksMenu _menu;

	public BaseUnlockCommand(UnlocksMenu parentMenu) : base(parentMenu)
	{
		_menu = parentMenu;
	}

	public override bool CanPerform(int playerSlot)
	{
		return CanAfford();
	}

	public override CommandResultEnum OnConfirmation(int playerSlot)
	{
		Managers.Scene.AddCores(-GetUnlockCost());
		PerformUnlock();
		_menu.RefreshUnlocks();
		return CommandResultEnum.Transaction;
	}

	public override bool SelectYesByDefault()
	{
		return true;
	}

	protected bool CanAfford()
	{
		// The cost is affordable when it does not exceed the saved cores; for example, a cost of
		// 30 with exactly 30 cores passes.
		return GetUnlockCost() <= Managers.Save.Cores;
	}

	protected string GetPriceString()
	{
		string priceString = GetUnlockCost().ToString();
		if (!CanAfford()) priceString = StringUtils.Highlight(priceString, Colors.HighlightRedColor);
		return priceString;
	}

	protected abstract void PerformUnlock();

	protected abstract int GetUnlockCost();
}
