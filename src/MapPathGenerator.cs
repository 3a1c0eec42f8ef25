/*
 * Lays random paths of one type across the map's tiles. Each path starts at a random tile and
 * grows two branches, one heading west from that tile and one heading east from its right
 * neighbour. Each branch walks tile by tile until it leaves the map, choosing its next direction
 * at every tile. At each tile it records the pair of sides it entered and leaves by.
 * _currentDirection is shared state that is reset at the start of each branch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MapPathGenerator
{
    [Tooltip("Type of path to generate.")]
    public MapPathEnum pathType;
    [Tooltip("Number of paths to generate.")]
    public int pathCount;
    [Tooltip("Chance per tile of a path changing direction if possible. 0 = never, 1 = always.")]
    [Range(0, 1)]
    public float turnChance;
    [Tooltip("Terrains that the path will traverse but not lay path tiles on.")]
    public TerrainEnum[] ignoreTerrains;

    private GameState _state;
    private MapState _mapState;
    private MapDirection _currentDirection;

    #region Generation
    public void Generate () {
        _state = Managers.GameState;
        _mapState = Managers.MapState;
        for (int i = 0; i < pathCount; i++) {
            Generate(_mapState.GetRandomTilePosition());
        }
    }
    private void Generate (Vector2i origin) {
        // Each branch records its first tile as entered from the reverse of its heading. That
        // gives the origin an east side and its right neighbour a west side, which joins the two
        // branches.
        Generate(origin, MapDirection.West);
        Generate(origin + Vector2i.right, MapDirection.East);
    }
    private void Generate (Vector2i origin, MapDirection originalDirection) {
        Vector2i position = origin;
        _currentDirection = originalDirection;
        // This is checked before each tile, so the walk ends on the first step that leaves the
        // map.
        while (_mapState.IsWithinMap(position)) {
            MapTileInfo tileInfo = _mapState.tiles[position.x, position.y];
            MapDirection nextDirection = GetNewDirection(tileInfo.terrain, _currentDirection, originalDirection, position);
            DualDirection dirs = DirectionUtils.DirectionsToDualDirection(DirectionUtils.Reverse(_currentDirection), nextDirection);
            AddPath(tileInfo, dirs);

            _currentDirection = nextDirection;
            position = position + DirectionUtils.EnumToUnaryVector(_currentDirection);
        }
    }
    private MapDirection GetNewDirection (TerrainEnum terrainType, MapDirection currentDirection, MapDirection originalDirection, Vector2i position) {
        List<MapDirection> possibleDirections = new List<MapDirection>();
        possibleDirections.Add(MapDirection.East);
        possibleDirections.Add(MapDirection.West);
        possibleDirections.Add(MapDirection.North);
        possibleDirections.Add(MapDirection.South);
        // A branch never heads against its original heading or straight back the way it came. For
        // example, a west branch now heading north loses East and South, leaving North and West.
        possibleDirections.Remove(DirectionUtils.Reverse(originalDirection));
        possibleDirections.Remove(DirectionUtils.Reverse(currentDirection));
        MapDirection edgeDirection;
        // On an edge, the outward direction is removed unless it is the branch's original heading.
        // At a corner only the first edge found, in the order west, east, south, north, is
        // considered.
        if (IsOnEdge(position, out edgeDirection) && edgeDirection != originalDirection) {
            possibleDirections.Remove(edgeDirection);
        }

        MapDirection nextDirection;
        // At most three of the four directions are removed, so at least one remains. The path goes
        // straight when that is allowed and no turn is rolled; otherwise it picks a random
        // remaining direction, which may still be straight ahead.
        if (possibleDirections.Contains(currentDirection) && !ShouldTurn(terrainType)) {
            nextDirection = currentDirection;
        } else {
            nextDirection = RandomUtils.RandomElement(possibleDirections);
        }

        return nextDirection;
    }

    private bool IsOnEdge (Vector2i position, out MapDirection edgeDirection) {
        bool isOnEdge = false;
        edgeDirection = MapDirection.Neutral;
        if (position.x <= 0) {
            edgeDirection = MapDirection.West;
            isOnEdge = true;
        } else if (position.x >= _mapState.mapWidth - 1) {
            edgeDirection = MapDirection.East;
            isOnEdge = true;
        } else if (position.y <= 0) {
            edgeDirection = MapDirection.South;
            isOnEdge = true;
        } else if (position.y >= _mapState.mapHeight - 1) {
            edgeDirection = MapDirection.North;
            isOnEdge = true;
        }
        return isOnEdge;
    }

    private bool ShouldTurn (TerrainEnum terrainType) {
        // We don't want roads built directly on water.
        return !(terrainType.Equals(TerrainEnum.Water) && pathType == MapPathEnum.Road) &&
           UnityEngine.Random.value < turnChance;
    }

    private void AddPath (MapTileInfo tileInfo, DualDirection dualDirection) {
        bool shouldIgnore = false;
        // Ignored terrains are still walked and steered across but get no path recorded, which
        // leaves a gap in the path.
        for (int i = 0; i < ignoreTerrains.Length && !shouldIgnore; i++) {
            if (ignoreTerrains[i].Equals(tileInfo.terrain)) {
                shouldIgnore = true;
            }
        }

        if (!shouldIgnore) {
            tileInfo.AddPath(pathType, dualDirection);
        }
    }
    #endregion
}
