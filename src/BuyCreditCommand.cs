/*
 * Sells one credit for scrap through a confirmation. Buying is allowed only while the credit count
 * is zero and scrap covers the cost, and a confirmed purchase spends the scrap and sets credits to
 * 1. The title, description and icon all switch on the credit count, so after a purchase the entry
 * reads as sold out until credits return to zero.
 */
using UnityEngine;

public class BuyCreditCommand : BaseConfirmationNeededCommand
{
	private GameState _state;
	private int _cost;
	private Sprite _normalIcon;
	private Sprite _soldOutIcon;

	public BuyCreditCommand(BaseMenu parentMenu, int creditCost, Sprite normalIcon, Sprite soldOutIcon) : base(parentMenu)
	{
		_state = Managers.GameState;
		_cost = creditCost;
		_normalIcon = normalIcon;
		_soldOutIcon = soldOutIcon;
	}

	public override bool CanPerform(int playerSlot)
	{
		return CanAfford() && _state.Credits == 0;
	}

	public override CommandResultEnum OnConfirmation(int playerSlot)
	{
		Managers.Scene.SpendScrap(_cost);
		Managers.Scene.SetCredits(1);
		// Refreshes the option so the sold-out icon and text replace the price right after the
		// purchase.
		RefreshOption();
		return CommandResultEnum.Transaction;
	}

	public override string GetDescriptionTitle(int playerSlot)
	{
		string result;
		if (_state.Credits == 0)
		{
			string costString = _cost.ToString();
			// An unaffordable cost is shown in red; for example, a cost of 50 with 49 scrap.
			if (!CanAfford()) costString = StringUtils.Highlight(costString, Colors.HighlightRedColor);
			result = string.Format(MenuStrings.BuyCreditDescriptionTitle, costString);
		}
		else result = string.Empty;
		return result;
	}

	public override string GetDescription(int playerSlot)
	{
		string result;
		if (_state.Credits == 0) result = string.Format(MenuStrings.BuyCreditDescription);
		else result = MenuStrings.SoldOut;
		return result;
	}

	private bool CanAfford()
	{
		return Managers.Scene.GetScrap() >= _cost;
	}

	public override Sprite GetIcon()
	{
		return _state.Credits != 0 ? _soldOutIcon : _normalIcon;
	}

	public override string GetConfirmationMessage(int playerSlot)
	{
		return MenuStrings.BuyCreditConfirmation;
	}

	public override bool SelectYesByDefault()
	{
		return true;
	}
}
