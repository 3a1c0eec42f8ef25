/*
 * Rates how well a scene piece, described by its terrain and feature lists, fits either a map tile
 * or, when there is no tile, the current world type. SceneComponentScorer chooses between these
 * two checks and turns the resulting TerrainUsabilityEnum level into an int score. The code ranks
 * TerrainMatch above FeatureMatch above NoMatch, so a higher score means a better fit.
 */
using System;
using System.Linq;

using UnityEngine;

public class SceneComponent : SafeBehaviour
{
	public TerrainEnum[] terrainTypes;
	public FeatureEnum[] featureTypes;
	
	// Currently cloud components get driven by a midground
	public SceneComponent midground;

	public virtual TerrainUsabilityEnum GetUsability(StageInfo stage, MapTileInfo tile)
	{
		var usability = TerrainUsabilityEnum.NoMatch;

		// A feature shared with the tile gives FeatureMatch. The second loop can then raise this
		// to TerrainMatch, and each loop stops once its own level is reached.
		for (int i = 0; i < featureTypes.Length && usability < TerrainUsabilityEnum.FeatureMatch; ++i)
		{
			if (tile.features.Contains(featureTypes[i]))
			{
				usability = TerrainUsabilityEnum.FeatureMatch;
			}
		}
		for (int i = 0; i < terrainTypes.Length && usability < TerrainUsabilityEnum.TerrainMatch; ++i)
		{
			if (terrainTypes[i] == tile.terrain)
			{
				usability = TerrainUsabilityEnum.TerrainMatch;
			}
		}
		return usability;
	}

	public virtual TerrainUsabilityEnum GetDebugUsability(StageInfo stage, WorldTypeInfo worldInfo)
	{
		// Without a tile, only the world's terrain list is consulted, and a shared terrain takes
		// precedence over any feature check.
		return
			(IsTerrainMatch(worldInfo.terrainTypes, terrainTypes))
			? TerrainUsabilityEnum.TerrainMatch
			: ((IsFeatureMatch(worldInfo.terrainTypes, featureTypes))
				? TerrainUsabilityEnum.FeatureMatch
				: TerrainUsabilityEnum.NoMatch)
			;
	}

	private bool IsTerrainMatch(TerrainEnum[] worldTerrains, TerrainEnum[] componentTerrains)
	{
		bool isMatch = false;
		// The loop stops at the first component terrain the world contains. An empty component
		// list gives false.
		for (int requiredTerrainIndex = 0; requiredTerrainIndex < componentTerrains.Length && !isMatch; ++requiredTerrainIndex)
		{
			isMatch = worldTerrains.Contains(componentTerrains[requiredTerrainIndex]);
		}
		return isMatch;
	}

	private bool IsFeatureMatch(TerrainEnum[] worldTerrains, FeatureEnum[] componentFeatures)
	{
		bool isMatch = false;
		for (int requiredFeatureIndex = 0; requiredFeatureIndex < componentFeatures.Length && !isMatch; ++requiredFeatureIndex)
		{
			// A feature matches through the terrain it needs: bridges and rivers need Water, lava
			// bridges and lava rivers need Lava, City and Road always match, and any other feature
			// never matches.
			switch (componentFeatures[requiredFeatureIndex])
			{
				case FeatureEnum.Bridge:
				case FeatureEnum.River:
					isMatch = worldTerrains.Contains(TerrainEnum.Water);
					break;
				case FeatureEnum.LavaBridge:
				case FeatureEnum.LavaRiver:
					isMatch = worldTerrains.Contains(TerrainEnum.Lava);
					break;
				case FeatureEnum.City:
				case FeatureEnum.Road:
					isMatch = true;
					break;
			}
		}
		return isMatch;
	}

	public bool HasTerrain(TerrainEnum terrain)
	{
		var hasTerrain = false;
		for(int i = 0; i < terrainTypes.Length && !hasTerrain; ++i)
		{
			hasTerrain = terrainTypes[i] == terrain;
		}
		return hasTerrain;
	}

	public bool HasFeature(FeatureEnum feature)
	{
		var hasFeature = false;
		for(int i = 0; i < featureTypes.Length && !hasFeature; ++i)
		{
			hasFeature = featureTypes[i] == feature;
		}
		return hasFeature;
	}
}

class SceneComponentScorer : IScorer<SceneComponent>
{
	/// <summary>
	/// Stage and world info are read once at construction, so the scorer keeps the game state as it
	/// was at that moment.
	/// </summary>
	public SceneComponentScorer(MapTileInfo currentTile)
	{
		_tile = currentTile;
		_stage = Managers.StageScene.GetStage();
		_worldInfo = Managers.World.GetWorldInfo(Managers.GameState.GetCurrentWorld().type);
	}

	/// <summary>
	/// A null tile switches scoring to the debug check against the current world's type info.
	/// </summary>
	public int GetScore(SceneComponent component)
		=> _tile != null
		? (int)component.GetUsability(_stage, _tile)
		: (int)component.GetDebugUsability(_stage, _worldInfo);

	private MapTileInfo _tile;
	private StageInfo _stage;
	private WorldTypeInfo _worldInfo;
}
