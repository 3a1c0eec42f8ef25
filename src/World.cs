/*
 * Serializable planet record holding a name derived from its type, its tier and index within the
 * tier, reveal and visit flags, and a hazard list created on demand.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class World {

	public string name;
	public WorldType type;
	public int tier;
	public int indexInTier;
	public bool revealed = false;
	public bool visited = false;

	[SerializeField]
	private bool _hazardsInitialized;
	List<HazardIncidence> _hazards = new List<HazardIncidence>();

	public World (WorldType type, int tier, int indexInTier) {
		this.type = type;
		this.tier = tier;
		this.indexInTier = indexInTier;
		// The name is generated from the world type only at construction; the public field can be
		// overwritten afterwards.
		name = WorldNameGenerator.GeneratePlanetName(type);
	}
	
	/// <summary>
	/// Hazards are created on first request and cached; both the flag and the list are serialized.
	/// </summary>
	public List<HazardIncidence> GetHazards () {
		if ( !_hazardsInitialized ) {
			_hazards = Managers.Hazard.CreateWorldHazards(type, tier);
			_hazardsInitialized = true;
		}
		return _hazards;
	}
	
	[Serializable]
	public class HazardIncidence {
		public HazardEnum hazardType;
		public float stageIncidence;
			
		public HazardIncidence (HazardEnum hazard, float incidence) {
			hazardType = hazard;
			stageIncidence = incidence;
		}
	}
}
