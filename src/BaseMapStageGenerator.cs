using UnityEngine;
using System;

/// <summary>
/// The basis for a MapStageGenerator. Implement this class in order to declare a stage (and the corresponding
/// knobs for that stage) which should go into the map per play-through.
/// 
/// Also assigns a base MapAmount for spawns.
/// </summary>
[Serializable]
public abstract class BaseMapStageGenerator
{
	public DiffInt mapAmount;

	/// <summary>
	/// An abstract method, in order to match what each default spawaner does, to acquire their designated spawns.
	/// </summary>
	/// <returns>The StageInfo for a given spawn.</returns>
	/// <param name="stageInfoManager">A reference to the StageInfoManager.</param>
	public abstract StageInfo GetStage(StageInfoManager stageInfoManager);

	/// <summary>
	/// Generates the stages for the MapState.
	/// </summary>
	/// <param name="mapGenerator">A reference to the generator.</param>
	/// <param name="mapState">A reference to the state.</param>
	/// <param name="stageInfoManager">A reference to the manager containing relevant information about the stage.</param>
	public virtual void GenerateStages(MapGeneratorSceneManager mapGenerator, MapState mapState, StageInfoManager stageInfoManager)
	{
		bool ranOutOfSpace = false;

		// mapAmount is cast to int once per check. Generation stops at the first stage that fails
		// to place, and any remaining stages are dropped.
		for (int i = 0; (i < (int)mapAmount) && !ranOutOfSpace; i++)
		{
			if (!PlaceStage(mapGenerator, mapState, stageInfoManager))
			{
				ranOutOfSpace = true;
			}
		}
	}

	/// <summary>
	/// Places the designated stage in the map.
	/// </summary>
	/// <returns><c>true</c> if succeeded; <c>false</c> otherwise.</returns>
	/// <param name="mapGenerator">A reference to the generator.</param>
	/// <param name="mapState">A reference to the state.</param>
	/// <param name="stageInfoManager">A reference to the manager containing relevant information about the stage.</param>
	protected virtual bool PlaceStage(MapGeneratorSceneManager mapGenerator, MapState mapState, StageInfoManager stageInfoManager)
	{
		// Get stage,  specific to child class
		bool succeeded = false;
		StageInfo stageInfo;
		Vector2i spawnPosition = Vector2i.zero;
		// Up to 20 attempts, each drawing a new stage, because the chosen stage or its position
		// can fail each time.
		for (int i = 0; i < 20 && !succeeded; i++)
		{
			stageInfo = GetStage(stageInfoManager);

			// Get a valid position for the stage[ and use it in order to create the stage.
			succeeded = (stageInfo != null) && mapGenerator.GetSpawnPosition(stageInfo, out spawnPosition);
			if (succeeded)
			{
				mapState.CreateMapStage(stageInfo.type, spawnPosition);
				// Resistance points are added only for stages that were actually placed.
				mapState.AddResistancePoints(stageInfo.GetResistancePoints());
			}
		}

		return succeeded;
	}
}
