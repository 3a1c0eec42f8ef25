/// <summary>
/// Fixed economy numbers: repair, revive and credit costs, scrap pickup values, module prices with
/// per-world inflation, the sell devaluation, the minimum unlock price, and two IntConverter rules
/// for scrap and structure value.
/// </summary>
public static class CurrencyConstants {
	public const int RepairCost = 40;
	public const int ReviveCost = 200;
	public const int CreditCost = 300;

	public const int SmallScrapPickupValue = 1;
	public const int LargeScrapPickupValue = 5;
	public static readonly IntConverter ValueToScrap = new IntConverter(0.5f, 0, 0, int.MaxValue);
	public static readonly IntConverter StructureHealthToValue = new IntConverter(0.03f, 0, 1, int.MaxValue);

	public const int ActiveModulePrice = 100;
	public const int PassiveModulePrice = 70;
	public const float InflationPerWorld = 0.21f;

	public const float SellDevaluation = 0.5f;

	public const int MinUnlockPrice = 5;
}
