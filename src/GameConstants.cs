/*
 * Global game limits and tuning numbers: player count, preload sizes, module slots, action
 * priorities and per-player colours.
 */
using UnityEngine;

public static class GameConstants
{
	public const int BigNumber = 536870911;

	public const int SaveGameVersion = 4;

	public const int SliderMax = 10;

	public const int SliderDefault = 5;

	public const int MaxPlayers = 4;

	public const int LastWorldTier = 6;

	public const int StartingCredits = 2;

	public static bool DemoStationMode = false;

	/// <summary>
	/// Action priorities step by 10, from forced shapeshift at 10 to modules at 80.
	/// </summary>
	public const int ForcedShapeshiftPriority = 10;

	public const int TargetingPriority = 20;

	public const int MovementPriority = 30;

	public const int UltimateAttackPriority = 40;

	public const int JumpPriority = 50;

	public const int ShapeshiftPriority = 60;

	public const int NormalAttackPriority = 70;

	public const int ModulesPriority = 80;

	/// <summary>
	/// Preload sizes grow from 2 up to 1000 instances.
	/// </summary>
	public const int SmallPreloadAmount = 2;

	public const int DefaultPreloadAmount = 10;

	public const int LargePreloadAmount = 50;

	public const int VeryLargePreloadAmount = 100;
	
	public const int ExtraLargePreloadAmount = 200;

  public const int UltraLargePreloadAmount = 1000;
	
  public const int MaxForms = 2;

	public const int MaxActiveModules = 2;

	public const int MaxPassiveModules = 3;

	public const int ModuleStorageCapacity = 8;

	public const int FreeModuleChoices = 3;

	public const int ShopBuyModuleSlots = 3;

	/// <summary>
	/// An array with a size and an initializer must list exactly that many elements, so changing
	/// MaxPlayers requires a matching number of colours here.
	/// </summary>
	public static readonly Color[] PlayerColors = new Color[MaxPlayers]
	{
		new Color(1f, 0.5f, 0.5f),
		new Color(0.5f, 0.5f, 1f),
		new Color(0.5f, 1f, 0.5f),
		new Color(1f, 1f, 0f)
	};
}
