/*
 * Base for spawners that register Spawn with the spawn manager during Initialize, at the order
 * GetSpawnOrder returns.
 */
using UnityEngine;

public abstract class BaseSpawner : SafeBehaviour
{
	protected override void Initialize()
	{
		base.Initialize();
		
		Managers.Spawn.RegisterSpawner(GetSpawnOrder(), Spawn);
	}

	public virtual SpawnOrderEnum GetSpawnOrder()
	{
		return SpawnOrderEnum.Default;
	}

	public abstract void Spawn();
}
