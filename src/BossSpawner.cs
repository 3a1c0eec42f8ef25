/*
 * Spawns one boss from a prefab that is preloaded into the pool at initialization, placed through
 * the inherited distributor.
 */
using UnityEngine;

public class BossSpawner : BaseEnemySpawner
{
	public EnemyEntity bossPrefab;

	protected override void Initialize()
	{
		base.Initialize();
		
		bossPrefab.EnsurePreloaded(_pool);
	}

	public override void Spawn()
	{
		base.Spawn();
		
		_enemySpawnManager.SpawnFromPrefab(bossPrefab, _distributor, true, true);
	}
}
