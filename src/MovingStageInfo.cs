/*
 * Configures stages that move on the map. The navigation array lists the navigation types they can
 * cross, and flags choose patrolling, chasing, fleeing or full-map sight. CanMove is true only
 * with patrol or chase set.
 */
using UnityEngine;

public class MovingStageInfo : ActionStageInfo
{
	[Header("Map Movement")]
	[ArrayElementTitle("type")]
	public MapNavCost[] navigation;

	[Tooltip("If true, this stage patrols between cities when idle.")]
	public bool patrolCities;

	[Tooltip("If true, this stage chases the player if it sees them.")]
	public bool chasePlayer;

	[Tooltip("If true, this stage flees from the player if it sees them.")]
	public bool fleeFromPlayer;

	[Tooltip("Can the enemy see the player at any distance?")]
	public bool canSeeFullMap;

	public override bool CanMove()
	{
		return patrolCities || chasePlayer;
	}

	/// <summary>
	/// True as soon as any navigation entry has the requested type; an empty array yields false.
	/// </summary>
	protected override bool IsTraversable(MapNavEnum navType)
	{
		bool result = false;
		for (int i = 0; i < navigation.Length && !result; i++)
		{
			result = navigation[i].type == navType;
		}
		return result;
	}

	public override MapNavInfo GetNavInfo()
	{
		return new MapNavInfo(navigation);
	}

	public override TerrainUsabilityEnum GetForegroundUsability(TerrainEnum[] terrains, FeatureEnum[] features)
	{
		// Check default first, banned features and terrains take priority.
		TerrainUsabilityEnum usability = base.GetForegroundUsability(terrains, features);
		if (usability != TerrainUsabilityEnum.Banned)
		{
			// Navigation rules come from the shared stage info manager by type, not from this
			// instance's array. A feature the stage can navigate gives FeatureMatch. Terrain is
			// checked only if no feature matched, and it gives at most TerrainMatch.
			MapNavInfo navInfo = Managers.StageInfo.GetNavInfo(type);
			for (int j = 0; j < features.Length && usability < TerrainUsabilityEnum.FeatureMatch; j++)
			{
				if (navInfo.CanNavigate(features[j].GetNavigationType()))
				{
					usability = TerrainUsabilityEnum.FeatureMatch;
				}
			}
			for (int k = 0; k < terrains.Length && usability < TerrainUsabilityEnum.FeatureMatch; k++)
			{
				if (navInfo.CanNavigate(terrains[k].GetNavigationType()))
				{
					usability = TerrainUsabilityEnum.TerrainMatch;
				}
			}
		}
		return usability;
	}
}
