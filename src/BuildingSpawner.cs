using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the stage with random buildings until their combined health reaches totalHealth, then
/// spreads them across both halves.
/// </summary>
public class BuildingSpawner : BaseSpawner
{
	[Tooltip("Destroying the buildings ends the stage?")]
	public bool buildingsAreObjectives = true;
    
	[Tooltip("How close to the edge a building can be, at most.")]
	public float minEdgeDistance = 10f;
    
	[Tooltip("Sum of building health.")]
	public DiffInt totalHealth = 2000;

	[Tooltip("Maximum height for each building. -1 = no limit.")]
	public DiffInt maxHeight = -1;
    
	private PoolManager _pool;
	private StageSceneManager _sceneManager;
	private StructureManager _structureManager;

	protected override void Initialize()
	{
		base.Initialize();
        
		_pool = Managers.Pool;
		_sceneManager = Managers.StageScene;
		_structureManager = Managers.Structure;
	}

	public override void Spawn()
	{
		int health = 0;
		List<Building> spawnedBuildings = new List<Building>();

		//	Populate the scene with buildings until the health cap is reached
		while (health < totalHealth)
		{
			Building buildingPrefab = _structureManager.SelectRandomBuildingPrefab();
			Building instance = _pool.PopFromPool(buildingPrefab, transform, false, false);
            
			// maxHeight of -1 means no limit.
			if (maxHeight >= 0)
			{
				instance.SetMaxHeight(maxHeight);
			}
			// Height is capped before Spawn so the building is built within the limit.
			instance.Spawn(SpawnCauseEnum.Spawnable_Spawner);
			
			instance.isObjective = buildingsAreObjectives;
			
			health += instance.GetMaxHealth();
			spawnedBuildings.Add(instance);
		}
		
		//	Sort the buildings
		_structureManager.SortBuildings(spawnedBuildings);
		
		//	Get the scene bounds to find the spawning limits
		Bounds sceneBounds = _sceneManager.GetSceneBounds();
		// Buildings keep minEdgeDistance from each scene edge; e.g. a scene from 0 to 100 allows
		// 10 to 90.
		float minEdge = sceneBounds.min.x + minEdgeDistance;
		float maxEdge = sceneBounds.max.x - minEdgeDistance;
		float center = sceneBounds.center.x;
		
		for (int i = 0; i < spawnedBuildings.Count; i++)
		{
			float posX;
            
			//  Even indices on the left side
			//	Odd indices on the right side
			if (i%2 == 0)
			{
				posX = Random.Range(minEdge, center);
			}
			else
			{
				posX = Random.Range(center, maxEdge);
			}

			// posX is in scene space; only the height comes from the spawner's own position.
			spawnedBuildings[i].SetPosition(new Vector2(posX.Clamp(), GetPosition().y));
		}
		
		//	Update depths correctly
		_structureManager.UpdateBuildingDepths();
	}

	public override SpawnOrderEnum GetSpawnOrder()
	{
		return SpawnOrderEnum.Building;
	}
}
