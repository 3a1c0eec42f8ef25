/*
 * Spawns a convoy through the inherited distributor. The list of enemy types comes from the
 * current map stage, or is otherwise drawn at random from enemies, and each type is mapped to a
 * prefab by the enemy spawn manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConvoySpawner : BaseEnemySpawner
{
	public EntityEnum[] enemies;
	public DiffInt spawnAmount = 10;

	public override void Spawn()
	{
		base.Spawn();

		List<EntityEnum> convoyComposition = GetConvoyComposition();
		for (int i = 0; i < convoyComposition.Count; i++)
		{
			_enemySpawnManager.SpawnFromPrefab(Managers.EnemySpawn.GetConvoyEnemy(convoyComposition[i]), _distributor, true, false);
		}
	}

	private List<EntityEnum> GetConvoyComposition()
	{
		List<EntityEnum> convoyComposition = null;
		
		MapStage stage = Managers.MapState.currentStage;
		if (stage != null)
		{
			convoyComposition = stage.convoyComposition;
		}
		
		// A stage whose list is null falls back to random picks, while an empty stage list spawns
		// nothing. Random picks may repeat, and spawnAmount entries are drawn.
		if (convoyComposition == null)
		{
			convoyComposition = new List<EntityEnum>();
			
			//	Select random enemies based on the spawner configuration
			for (int i = 0; i < spawnAmount; i++)
			{
				convoyComposition.Add(enemies.RandomElement());
			}
		}
		
		return convoyComposition;
	}
}
