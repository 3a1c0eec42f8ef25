/*
 * Stage settings for non-action stages: the base foreground rating applies, but any bridge feature
 * bans the foreground.
 */
using UnityEngine;

public class NonActionStageInfo : StageInfo
{
	public override TerrainUsabilityEnum GetForegroundUsability(TerrainEnum[] terrains, FeatureEnum[] features)
	{
		TerrainUsabilityEnum terrainUsabilityEnum = base.GetForegroundUsability(terrains, features);
		for (int i = 0; i < features.Length && terrainUsabilityEnum > TerrainUsabilityEnum.Banned; i++)
		{
			if (features[i].IsBridge())
			{
				terrainUsabilityEnum = TerrainUsabilityEnum.Banned;
			}
		}
		return terrainUsabilityEnum;
	}
}
