/*
 * Spawns one enemy from a prefab per performance at this object's position, up to spawnMax times
 * per enable. Each spawn gets the actor's faction and any mind control debuff, and the action ends
 * immediately.
 */
using UnityEngine;

public class SpawnAction : BaseAction
{
	public int spawnMax = 5;
	public EnemyEntity spawnPrefab;

	private EnemySpawnManager _spawnManager;
	private DebuffManager _debuffManager;
	private int _remainingSpawns;

	protected override void Preload(PoolManager pool, int instances = -1)
	{
		base.Preload(pool, instances);
		spawnPrefab.EnsurePreloaded(pool, GameConstants.LargePreloadAmount);
	}
	
	protected override void Initialize()
	{
		base.Initialize();
		_spawnManager = Managers.EnemySpawn;
		_debuffManager = Managers.Debuff;
	}

    protected void OnEnable()
    {
		// Re-enabling restores the full spawn count.
		_remainingSpawns = spawnMax;
    }

	public override bool ShouldPerform()
	{
		return base.ShouldPerform() && _remainingSpawns > 0;
	}

	public override void Perform()
	{
		base.Perform();
		var spawn = _spawnManager.Create(spawnPrefab, false); 
		spawn.SetPosition(transform.position);
		spawn.Spawn(SpawnCauseEnum.Enemy_SpawnedByAnotherEnemy);
		spawn.SetFaction(_entity.GetFaction());
		var mindControl = _debuffManager.GetDebuff(_entity, DebuffType.MindControl);
		if (mindControl != null)
		{
			mindControl.PropagateTo(spawn);
		}
		// The spawn is counted after it is made; once the count reaches zero, ShouldPerform fails
		// until the next enable.
		_remainingSpawns--;
		OnEnded(false);
	}
}
