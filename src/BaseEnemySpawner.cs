/*
 * Base for enemy spawners. Initialize caches the managers and the sibling IDistributor and
 * registers Spawn at the Enemy order; Spawn resets the distributor's bounds.
 */
using UnityEngine;

public abstract class BaseEnemySpawner : SafeBehaviour
{
	protected EnemySpawnManager _enemySpawnManager;
	protected PoolManager _pool;
	protected IDistributor _distributor;

	protected override void Initialize()
	{
		base.Initialize();
		
		_enemySpawnManager = Managers.EnemySpawn;
		_pool = Managers.Pool;
		_distributor = GetComponent<IDistributor>();
		
		Managers.Spawn.RegisterSpawner(SpawnOrderEnum.Enemy, Spawn);
	}

	public virtual void Spawn()
	{
		// Subclasses call this before spawning, so enemies are placed inside freshly computed
		// bounds.
		_distributor.InitializeBounds();
	}
}
