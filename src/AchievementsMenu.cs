/*
 * Builds the achievements menu. Initialize adds one icon option per entry of a fixed achievement
 * order, each wrapping an AchievementCommand, and ends the list with a back option. Every time the
 * menu is enabled it calls Refresh, then sets point filtering on both icons returned for one
 * achievement.
 */
using UnityEngine;

public class AchievementsMenu : ScrollingMenu
{
	public IconOption iconOptionPrefab;
	public TextMenuOption textOptionPrefab;
	public UnityEngine.Sprite achievementSelectionSprite;

	/// <summary>
	/// Options are added in this order, so an achievement's index here is its ordinal in the menu
	/// grid. Reordering entries moves them on screen, and an achievement left out of this array
	/// gets no option.
	/// </summary>
	private static readonly AchievementEnum[] AchievementDisplayOrder =
	{
		AchievementEnum.Medusa_FinishGame,
		AchievementEnum.Medusa_DestroyBuildingFarAway,
		AchievementEnum.Medusa_DestroyByProjectedArrow,
		AchievementEnum.Medusa_DestroyByThrownPetrifiedEnemy,
        AchievementEnum.Medusa_JuggleDriller,
		AchievementEnum.Ogmios_FinishGame,
		AchievementEnum.Ogmios_DestroyCityWithPunches,
		AchievementEnum.Ogmios_CompleteStageMindControl,
		AchievementEnum.Ogmios_GrabFarAwayEnemy,
		AchievementEnum.Ogmios_PoisonEnemies,
		AchievementEnum.Isis_FinishGame,
		AchievementEnum.Isis_DestroyClockTowerWithSarcophagus,
		AchievementEnum.Isis_DestroyEnemyByFarAwayDrop,
		AchievementEnum.Isis_SetBuildingsOnFire,
		AchievementEnum.Isis_DestroyEnemyWithoutLooking,
		AchievementEnum.DestroyBattleship,
		AchievementEnum.DestroySuperTank,
		AchievementEnum.DestroyShieldGenerator,
		AchievementEnum.DestroyKnightRobotPrototype,
		AchievementEnum.DestroyKnightRobot,
		AchievementEnum.UnlockAllModules,
		AchievementEnum.UnlockAllShortcuts,
		AchievementEnum.UnlockAllRedColors,
		AchievementEnum.UnlockAllCalsatiaColors,
		AchievementEnum.OneCreditClear,
		AchievementEnum.DestroyHeliWithTank,
		AchievementEnum.BurnBridge,
		AchievementEnum.JumpOnMultipleEnemies,
		AchievementEnum.ParryBullets,
		AchievementEnum.DestroyEnemiesFromDifferentForms,
		AchievementEnum.DestroyByStormLightning,
		AchievementEnum.DestroyBySupplyCapsule,
		AchievementEnum.DestroyPreventingTransformation,
		AchievementEnum.FullHearts,
		AchievementEnum.CompleteStageUsingUltimate,
		AchievementEnum.ModulesOnEverySlot,
		AchievementEnum.ThreeDronesAtOnce,
		AchievementEnum.HealByRewinding,
		AchievementEnum.HitThreeEnemiesSwordBeam,
		AchievementEnum.DestroyFighterRobotWithHammerRockets
	};

	protected override void Initialize()
	{
		base.Initialize();

		for (int i = 0; i < AchievementDisplayOrder.Length; i++)
		{
			var iconOption = AddOptionFromPrefab(iconOptionPrefab, new AchievementCommand(AchievementDisplayOrder[i]), false);
			// Each option's selection mark is replaced with the achievement-specific sprite,
			// whatever the prefab carries.
			iconOption.selectionMark.sprite = achievementSelectionSprite;
		}

		// The back option is added after the loop, so it takes the last ordinal, after every
		// achievement.
		AddBackOption(textOptionPrefab);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// In BaseMenu, Refresh calls Refresh on each non-null option, so reopening the menu
		// updates the options again.
		Refresh();
		
		// Fixing a small bug where "All modules" in the achievements screen appears blurry for a few frames when being re-enabled
		Managers.Achievements.GetAchievementIcon(AchievementEnum.UnlockAllModules, true).texture.filterMode = UnityEngine.FilterMode.Point;
		Managers.Achievements.GetAchievementIcon(AchievementEnum.UnlockAllModules, false).texture.filterMode = UnityEngine.FilterMode.Point;
	}

	public override MenuTypeEnum GetMenuType()
	{
		return MenuTypeEnum.Achievements;
	}
}
