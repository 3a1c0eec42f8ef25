/*
 * Checks whether unlock totals are complete each time a module, shortcut or colour is unlocked.
 * UnlockOneTimeAchievements runs all three checks at once.
 */
using UnityEngine;

public class UnlocksAchievementsChecker : BaseAchievementsChecker
{
	public UnlocksAchievementsChecker(AchievementsManager achievementsManager) : base(achievementsManager)
	{
	}

	public void OnModuleUnlocked()
	{
		if(Managers.Module.AllModulesUnlocked())
		{
			OnAchievement(AchievementEnum.UnlockAllModules);
		}
	}

	public void OnShortcutUnlocked()
	{
		// The shortcut achievement needs the saved last world shortcut to equal the last world
		// tier exactly.
		const int totalShortcuts = GameConstants.LastWorldTier;

		if(Managers.Save.GetLastWorldShortcut() == totalShortcuts)
		{
			OnAchievement(AchievementEnum.UnlockAllShortcuts);
		}
	}

	public void OnCalsatiaColorUnlocked()
	{
		var unlocksManager = Managers.Unlocks;
		if(unlocksManager.AreAllRedPalettesUnlocked())
		{
			OnAchievement(AchievementEnum.UnlockAllRedColors);
		}

		// Both colour checks run independently, so one unlock can grant both achievements.
		if(unlocksManager.AreAllPalettesUnlocked())
		{
			OnAchievement(AchievementEnum.UnlockAllCalsatiaColors);
		}
	}

	public void UnlockOneTimeAchievements()
	{
		OnModuleUnlocked();
		OnShortcutUnlocked();
		OnCalsatiaColorUnlocked();
	}
}
