/*
 * Exposes an achievement as a menu entry whose name, description and icon are all read from the
 * achievements manager for the stored achievement. Selecting it does nothing and returns None, so
 * the entry is for display only.
 */
using UnityEngine;

class AchievementCommand : BaseCommand
{
	private AchievementEnum _achievement;
	private AchievementsManager _achievementsManager;

	public AchievementCommand(AchievementEnum achievement) : base()
	{
		_achievement = achievement;
		_achievementsManager = Managers.Achievements;
	}

	public override CommandResultEnum OnCommand(int playerSlot)
	{
		return CommandResultEnum.None;
	}

	public override string GetName()
	{
		return _achievementsManager.GetAchievementName(_achievement);
	}

	public override string GetDescription(int playerSlot)
	{
		return _achievementsManager.GetAchievementDescription(_achievement);
	}

	public override Sprite GetIcon()
	{
		return _achievementsManager.GetAchievementIcon(_achievement);
	}
}
