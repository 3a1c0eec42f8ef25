using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Grid A* on the map tiles. The open list is scanned linearly, and if the destination cannot be
/// reached, the path leads to the visited tile closest to it.
/// </summary>
public class AStar
{
	private List<MapTileInfo> _tilesInProcess = new List<MapTileInfo>();

	private MapState _mapState;
	private MapTileInfo[,] _map;

	public AStar()
	{
		_mapState = Managers.MapState;
		_map = _mapState.tiles;
	}

	public List<MapTileConnection> GetPath(Vector2i origin, Vector2i destination, MapNavInfo navInfo)
	{
		// Init
		for (int x = 0; x < _mapState.mapWidth; x++)
		{
			for (int y = 0; y < _mapState.mapHeight; y++)
			{
				// Every tile is reset before each search because the search state is stored on the
				// shared tiles.
				_map[x, y].ResetAStarInfo(destination);
			}
		}

		_tilesInProcess.Clear();
		_map[origin.x, origin.y].aStarInfo.distance = 0;
		_tilesInProcess.Add(_map[origin.x, origin.y]);

		bool reachedDestination = false;
		MapTileInfo currentTile = null;
		while (!reachedDestination && _tilesInProcess.Count > 0)
		{
			// Get most promising tile
			currentTile = RemoveBestHeuristicTile(destination, _tilesInProcess);

			// Check against goal
			reachedDestination = currentTile.position.Equals(destination);
			if (!reachedDestination)
			{
				// Only process the tile if we can still proceed to unvisited tiles
				if (currentTile.aStarInfo.predecessor == null || _mapState.IsFreeTile(currentTile.position, false))
				{
					// Retrieve viable connections
					List<MapTileConnection> connections = currentTile.GetViableConnections(navInfo);

					for (int i = 0; i < connections.Count; i++)
					{
						ProcessConnection(currentTile, connections[i], navInfo);
					}
				}
			}
		}

		// If failure to reach destination, take the most promising tile
		if (!reachedDestination)
		{
			currentTile = GetVisitedBestHeuristicTile();
		}

		// Retrieve path now from goal to origin
		List<MapTileConnection> path = new List<MapTileConnection>();
		while (currentTile != null && currentTile.aStarInfo.predecessor != null)
		{
			path.Add(currentTile.aStarInfo.predecessor);
			currentTile = currentTile.aStarInfo.predecessor.origin;
		}

		// Reverse path for origin to goal
		path.Reverse();

		return path;
	}

	private void ProcessConnection(MapTileInfo originTile, MapTileConnection connection, MapNavInfo navInfo)
	{
		Vector2i destPos = connection.destination.position;
		MapTileInfo destinationTile = _map[destPos.x, destPos.y];

		// See if the distance is smaller
		int distance = originTile.aStarInfo.distance + navInfo.GetCost(connection.connectionType);
		// A distance may improve after a tile has been queued, but tiles that were already taken
		// off the list are never queued again.
		if (distance < destinationTile.aStarInfo.distance)
		{
			destinationTile.aStarInfo.distance = distance;
			destinationTile.aStarInfo.predecessor = connection;
		}

		// Add if not visited yet
		if (!destinationTile.aStarInfo.visited)
		{
			_tilesInProcess.Add(destinationTile);
			destinationTile.aStarInfo.visited = true;
		}
	}

	// Find the tile with the best heuristic = distance + estimated distance to goal
	private MapTileInfo RemoveBestHeuristicTile(Vector2i destination, List<MapTileInfo> tilesInProcess)
	{
		int lowestHeuristic = int.MaxValue;
		int indexResult = 0;

		for (int i = 0; i < tilesInProcess.Count; i++)
		{
			int heuristic = tilesInProcess[i].aStarInfo.distance + tilesInProcess[i].aStarInfo.heuristic;
			if (heuristic < lowestHeuristic)
			{
				lowestHeuristic = heuristic;
				indexResult = i;
			}
		}

		MapTileInfo result = tilesInProcess[indexResult];
		tilesInProcess.RemoveAt(indexResult);

		return result;
	}

	/// <summary>
	/// Return tile that is closest to goal within already visited tiles
	/// </summary>
	/// <returns>The visited best heuristic tile.</returns>
	private MapTileInfo GetVisitedBestHeuristicTile()
	{
		int lowestHeuristic = int.MaxValue;
		MapTileInfo result = null;

		for (int x = 0; x < _mapState.mapWidth; x++)
		{
			for (int y = 0; y < _mapState.mapHeight; y++)
			{
				// Only the heuristic is compared, not distance plus heuristic, so this picks the
				// tile closest to the goal whatever its path costs.
				if (_map[x, y].aStarInfo.visited && _map[x, y].aStarInfo.heuristic < lowestHeuristic)
				{
					result = _map[x, y];
					lowestHeuristic = result.aStarInfo.heuristic;
				}
			}
		}

		return result;
	}
}
