/*
 * Holds one map tile's terrain, path segments, navigation links, derived feature set, visibility
 * and A* scratch data. Adding a path records its direction pair and derives features such as road,
 * river or bridge from the path type and terrain. Removing a path type clears its directions and
 * drops this tile's connections of the matching navigation type. It also drops each destination's
 * connection back to this tile, then strips the derived features. Pathfinding resets per-search
 * state through ResetAStarInfo and filters connections by what a MapNavInfo can navigate.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapTileInfo {

	public Vector2i position;
	public TerrainEnum terrain;
	/// <summary>
	/// A key may map to an empty list, so GetPathTypes and HasPath(pathType) check the count rather
	/// than just the key.
	/// </summary>
	public MyDictionary<MapPathEnum, List<DualDirection>> paths = new MyDictionary<MapPathEnum, List<DualDirection>>();
	public List<MapTileConnection> connections = new List<MapTileConnection>();
	public AStarInfo aStarInfo = new AStarInfo();
	public HashSet<FeatureEnum> features = new HashSet<FeatureEnum>();
	public MapVisibilityEnum visibility = MapVisibilityEnum.Invisible;

	public MapTileInfo(Vector2i position, TerrainEnum terrain, MapVisibilityEnum visibility) {
		this.position = position;
		this.terrain = terrain;
		this.visibility = visibility;
	}

	public List<MapPathEnum> GetPathTypes() {
		List<MapPathEnum> pathTypes = new List<MapPathEnum>();
		foreach (MapPathEnum path in paths.Keys) {
			if (paths[path].Count > 0) {
				pathTypes.Add(path);
			}
		}
		return pathTypes;
	}

	public void RemovePaths(MapPathEnum pathType) {
		if (paths.ContainsKey(pathType)) {
			paths[pathType].Clear();
			paths.Remove(pathType);
		}
		// Remove connections
		for (int c = connections.Count - 1; c >= 0; c--) {
			if (connections[c].connectionType == pathType.GetNavigationType()) {
				connections[c].destination.RemovePaths(pathType, this);
				connections.RemoveAt(c);
			}
		}
		// Removing a road drops Bridge and LavaBridge too, whether they came from water or lava
		// terrain or from a road crossing a river.
		RemovePathType(pathType);
	}

	public void RemovePaths(MapPathEnum pathType, MapTileInfo otherTile) {
		// Remove connections
		for (int c = connections.Count - 1; c >= 0; c--) {
			if (connections[c].connectionType == pathType.GetNavigationType() && connections[c].destination == otherTile) {
				connections.RemoveAt(c);
			}
		}
	}

	public void AddConnection(MapTileInfo other, MapNavEnum connectionType) {
		connections.Add(new MapTileConnection(this, other, connectionType));
	}

	public void AddPath(MapPathEnum pathType, DualDirection dualDirection) {
		// Add path
		if (!paths.ContainsKey(pathType)) {
			// Creates the direction list the first time this path type is added.
			paths.Add(pathType, new List<DualDirection>());
		}
		paths[pathType].Add(dualDirection);
		// Features are rederived on every add; repeated adds append duplicate direction pairs,
		// while the feature HashSet ignores repeats.
		AddPathType(pathType);
	}

	public bool HasPath(MapPathEnum pathType, Direction direction) {
		bool found = false;
		if (paths.ContainsKey(pathType)) {
			// Stops at the first direction pair that includes the direction; returns false when
			// the path type has no entry.
			for (int i = 0; i < paths[pathType].Count && !found; i++) {
				found = paths[pathType][i].IncludesDirection(direction);
			}
		}
		return found;
	}

	public bool HasPath(MapPathEnum pathType) {
		return paths.ContainsKey(pathType) && paths[pathType].Count > 0;
	}

	/// <summary>
	/// Must run on every tile before a search: int.MaxValue marks the tile as not yet reached, and
	/// the heuristic is the grid distance to the destination.
	/// </summary>
	public void ResetAStarInfo(Vector2i destination) {
		aStarInfo.visited = false;
		aStarInfo.distance = int.MaxValue;
		aStarInfo.predecessor = null;
		aStarInfo.heuristic = MapUtils.GetGridDistance(position, destination);
	}

	public List<MapTileConnection> GetViableConnections(MapNavInfo navInfo) {
		List<MapTileConnection> viableConnections = new List<MapTileConnection>();
		for (int c = 0; c < connections.Count; c++) {
			if (navInfo.CanNavigate(connections[c].connectionType)) {
				viableConnections.Add(connections[c]);
			}
		}
		return viableConnections;
	}

	public override string ToString() {
		return "[Tile "+position+", "+terrain+"]";
	}

	/// <summary>
	/// A road on Water gives Bridge, on Lava gives LavaBridge, elsewhere Road. The checks after the
	/// switch add a bridge when a Road feature meets a River, e.g. adding a river to a tile that
	/// already has a road also adds Bridge.
	/// </summary>
	public void AddPathType(MapPathEnum pathType) {
		switch (pathType) {
			case MapPathEnum.Road:
				switch (terrain) {
					case TerrainEnum.Water:
						AddFeature(FeatureEnum.Bridge);
						break;
					case TerrainEnum.Lava:
						AddFeature(FeatureEnum.LavaBridge);
						break;
					default:
						AddFeature(FeatureEnum.Road);
						break;
				}
				break;
			case MapPathEnum.River:
				AddFeature(FeatureEnum.River);
				break;
		}
		if (HasFeature(FeatureEnum.Road) && HasFeature(FeatureEnum.River)) {
			AddFeature(FeatureEnum.Bridge);
		}
		if (HasFeature(FeatureEnum.Road) && HasFeature(FeatureEnum.LavaRiver)) {
			AddFeature(FeatureEnum.LavaBridge);
		}
	}

	/// <summary>
	/// Only Road and River path types change features here; other types leave the set untouched.
	/// </summary>
	public void RemovePathType(MapPathEnum pathType) {
		switch (pathType) {
			case MapPathEnum.Road:
				RemoveFeature(FeatureEnum.Road);
				RemoveFeature(FeatureEnum.Bridge);
				RemoveFeature(FeatureEnum.LavaBridge);
				break;
			case MapPathEnum.River:
				RemoveFeature(FeatureEnum.River);
				break;
		}
	}

	public void AddStageType(StageTypeEnum stageType) {
		if (stageType == StageTypeEnum.City || stageType == StageTypeEnum.ShieldGenerator) {
			AddFeature(FeatureEnum.City);
		}
	}

	bool HasFeature(FeatureEnum feature) {
		return features.Contains(feature);
	}

	void AddFeature(FeatureEnum feature) {
		features.Add(feature);
	}

	void RemoveFeature(FeatureEnum feature) {
		features.Remove(feature);
	}

	public int GetVisibilityCost() {
		// Counts any path-type key as having paths, even one whose list is empty.
		return terrain.GetVisibilityCost(paths.Count > 0);
	}

	public class AStarInfo {
		
		public bool visited;
		public int distance;
		public MapTileConnection predecessor;
		public int heuristic;
	}
}
