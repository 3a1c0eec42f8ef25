/*
 * Moving stage with mandatory enemies. It is banned when its type is banned or no mandatory enemy
 * can spawn in this world tier; an empty list counts as banned.
 */
using UnityEngine;

public class SquadStageInfo : MovingStageInfo
{
	[Header("Squad Composition")]
	[Tooltip("Mandatory enemies on this squad.")]
	public EnemyEntity[] mandatoryEnemyPrefabs;

	public override bool IsStageBanned(StageTypeEnum[] bannedStages)
	{
		return base.IsStageBanned(bannedStages) || AllEnemiesBanned();
	}

	private bool AllEnemiesBanned()
	{
		bool allBanned = true;
		for (int i = 0; i < mandatoryEnemyPrefabs.Length && allBanned; i++)
		{
			allBanned = allBanned && !mandatoryEnemyPrefabs[i].CanSpawnInWorldTier();
		}
		return allBanned;
	}
}
