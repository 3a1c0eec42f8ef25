/*
 * Holds debug overrides as a persistent manager: foreground and background feature and terrain
 * choices, debug flags, and hazards.
 */
using System.Collections.Generic;

public class DebugState : BasePersistentManager
{
	public bool initializedFromDebugManager;

	public FeatureEnum foregroundFeature;

	public TerrainEnum foregroundTerrain;

	public FeatureEnum backgroundFeature;

	public TerrainEnum backgroundTerrain;

	public HashSet<DebugFlagEnum> flags = new HashSet<DebugFlagEnum>();

	public List<HazardEnum> hazards = new List<HazardEnum>();
}
