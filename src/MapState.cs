/*
 * Holds the strategy map's persistent state: the tile grid and its size, placed stages, the player
 * position, a shield column, a reinforcement queue and resistance points. CreateMapStage adds each
 * stage to the list and also registers its type on its tile. Queries then filter the list by
 * position, active state or type. While the shield is active it blocks movement at or west of
 * shieldX, and fractional shield advances accumulate until whole columns move.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapState : BasePersistentManager
{
	[HideInInspector]
	public int mapWidth;

	[HideInInspector]
	public int mapHeight;

	[HideInInspector]
	public int elapsedTurns;

	[HideInInspector]
	public MapTileInfo[,] tiles;

	[HideInInspector]
	public MapStage currentStage;

	[HideInInspector]
	public Vector2i playerPosition;

	[HideInInspector]
	public bool isShieldActive;

	[HideInInspector]
	public int shieldX;

	[HideInInspector]
	public float currentShieldAdvance;

	[HideInInspector]
	public int nextEvent;

	[HideInInspector]
	public bool isMapGenerated;

	[HideInInspector]
	public bool bridgeDestroyed;

	[HideInInspector]
	public bool giftActiveModule;

	[HideInInspector]
	public List<MapStage> stages = new List<MapStage>();

	[HideInInspector]
	public int currentResistancePoints;

	[HideInInspector]
	public int maxResistancePoints;

	[HideInInspector]
	public StageTypeEnum lastReinforcement;

	[HideInInspector]
	public Queue<StageTypeEnum> remainingReinforcements = new Queue<StageTypeEnum>();

	[HideInInspector]
	public float musicPosition;

	protected override void Initialize()
	{
		Reset();
	}

	/// <summary>
	/// Clears stages and reinforcements and turns the shield on at column 4. Tiles, size and player
	/// position stay as they are, but GetCurrentTile returns null until isMapGenerated is set
	/// again.
	/// </summary>
	public void Reset()
	{
		isMapGenerated = false;
		remainingReinforcements.Clear();
		lastReinforcement = StageTypeEnum.Undefined;
		elapsedTurns = 0;
		stages.Clear();
		isShieldActive = true;
		shieldX = 4;
		currentResistancePoints = 0;
		maxResistancePoints = 0;
		nextEvent = 0;
		musicPosition = 0f;
	}

	public List<MapStage> GetMapStagesUnderPlayer()
	{
		return GetMapStages(playerPosition);
	}

	/// <summary>
	/// Only stages exactly on the position and in an active state are returned; an empty list means
	/// none.
	/// </summary>
	public List<MapStage> GetMapStages(Vector2i position)
	{
		List<MapStage> result = new List<MapStage>();
		for (int i = 0; i < stages.Count; i++)
		{
			if (stages[i].position.Equals(position) && stages[i].IsActiveState())
			{
				result.Add(stages[i]);
			}
		}
		return result;
	}

	/// <summary>
	/// The position must lie inside the allocated tiles array, or the tile indexing throws.
	/// </summary>
	public MapStage CreateMapStage(StageTypeEnum type, Vector2i position)
	{
		MapStage mapStage = new MapStage(type, position);
		stages.Add(mapStage);
		tiles[position.x, position.y].AddStageType(type);
		return mapStage;
	}

	/// <summary>
	/// Raises both the current and the maximum total by the same amount.
	/// </summary>
	public void AddResistancePoints(int points)
	{
		currentResistancePoints += points;
		maxResistancePoints += points;
	}

	public bool IsWithinMap(int x, int y)
	{
		if (x >= 0 && x < mapWidth && y >= 0)
		{
			return y < mapHeight;
		}
		return false;
	}

	public bool IsWithinMap(Vector2i position)
	{
		return IsWithinMap(position.x, position.y);
	}

	public MapTileInfo GetTile(Vector2i position)
	{
		MapTileInfo result = null;
		if (IsWithinMap(position))
		{
			result = tiles[position.x, position.y];
		}
		return result;
	}

	public Vector2i GetRandomTilePosition()
	{
		return new Vector2i(Random.Range(0, mapWidth), Random.Range(0, mapHeight));
	}

	/// <summary>
	/// Facility stages block only when facilitiesAlsoBlock is set. The player position blocks only
	/// when playerAlsoBlocks is set. Occupies lets multi-tile stages block their neighbouring
	/// tiles.
	/// </summary>
	public bool IsFreeTile(Vector2i position, bool playerAlsoBlocks = false, bool facilitiesAlsoBlock = false)
	{
		bool isFree = true;
		if (playerAlsoBlocks)
		{
			isFree = !position.Equals(playerPosition);
		}
		for (int i = 0; i < stages.Count && isFree; i++)
		{
			if ((facilitiesAlsoBlock || !stages[i].type.IsFacility()) && stages[i].Occupies(this, position))
			{
				isFree = false;
			}
		}
		return isFree;
	}

	/// <summary>
	/// Chooses the active patrol target with the greatest squared distance from the position, and
	/// the earliest one wins ties. A target standing on the position itself has distance 0 and is
	/// never chosen, and null is returned when nothing qualifies.
	/// </summary>
	public MapStage GetPatrolTarget(Vector2i position)
	{
		MapStage result = null;
		float maxDistance = 0f;
		for (int i = 0; i < stages.Count; i++)
		{
			if (stages[i].IsActiveState() && stages[i].type.IsPatrolTarget())
			{
				float sqrMagnitude = (position - stages[i].position).sqrMagnitude;
				if (sqrMagnitude > maxDistance)
				{
					maxDistance = sqrMagnitude;
					result = stages[i];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// A tile is always visible from itself. The destination must otherwise lie within range on
	/// both axes, and the line-of-sight cost must not exceed range. For the player, the origin
	/// terrain adds its visibility bonus first, with a larger or smaller value depending on whether
	/// the tile has a road.
	/// </summary>
	public bool IsVisible(Vector2i origin, Vector2i destination, int range, bool isPlayer = false)
	{
		bool result = true;
		Vector2i delta = origin - destination;
		if ((Vector2)delta != Vector2.zero)
		{
			if (isPlayer)
			{
				MapTileInfo mapTileInfo = tiles[origin.x, origin.y];
				range += mapTileInfo.terrain.GetVisibilityBonus(mapTileInfo.HasPath(MapPathEnum.Road));
			}
			result = Mathf.Abs(delta.x) <= range && Mathf.Abs(delta.y) <= range;
			result = result && range >= GetLineVisionCost(origin, destination);
		}
		return result;
	}

	/// <summary>
	/// Steps one tile along the longer axis at a time, rounding to the nearest tile, and adds the
	/// visibility cost of each tile between the ends but not the ends themselves. For example, from
	/// (0,0) to (3,0) it sums tiles (1,0) and (2,0).
	/// </summary>
	private int GetLineVisionCost(Vector2i origin, Vector2i destination)
	{
		int cost = 0;
		Vector2 step = destination - origin;
		if (step != Vector2.zero)
		{
			step = ((!(Mathf.Abs(step.x) > Mathf.Abs(step.y))) ? (step / Mathf.Abs(step.y)) : (step / Mathf.Abs(step.x)));
			Vector2 current = origin;
			Vector2i tilePosition = origin;
			bool reached = false;
			while (!reached)
			{
				current += step;
				tilePosition.x = Mathf.RoundToInt(current.x);
				tilePosition.y = Mathf.RoundToInt(current.y);
				if (tilePosition == destination)
				{
					reached = true;
					continue;
				}
				MapTileInfo mapTileInfo = tiles[tilePosition.x, tilePosition.y];
				cost += mapTileInfo.GetVisibilityCost();
			}
		}
		// Scales the sum by the step length in Manhattan terms. A straight line multiplies by 1,
		// and a pure diagonal such as (0,0) to (2,2) counts tile (1,1) twice.
		return (int)((float)cost * (Mathf.Abs(step.x) + Mathf.Abs(step.y)));
	}

	/// <summary>
	/// Counts as whole when the shield has reached the last column, mapWidth - 1.
	/// </summary>
	public bool WholePlanetShielded()
	{
		if (isShieldActive)
		{
			return shieldX >= mapWidth - 1;
		}
		return false;
	}

	public float GetPlanetShieldedRatio()
	{
		if (!isShieldActive)
		{
			return 0f;
		}
		return (float)shieldX / (float)mapWidth;
	}

	public Vector2i ConstrainToMap(Vector2i position)
	{
		position.x.Cap(0, mapWidth - 1);
		position.y.Cap(0, mapHeight - 1);
		return position;
	}

	/// <summary>
	/// While the shield is on, only columns strictly east of shieldX are reachable.
	/// </summary>
	public bool CanPlayerMoveTo(Vector2i position)
	{
		bool withinMap = IsWithinMap(position);
		if (isShieldActive)
		{
			return withinMap && position.x > shieldX;
		}
		return withinMap;
	}

	/// <summary>
	/// Keeps the fraction for later calls. For example, 0.6 stored plus 0.7 advance makes 1.3, the
	/// shield moves 1 column, 0.3 remains, and 1 is returned.
	/// </summary>
	public int AdvanceShield(float advance)
	{
		currentShieldAdvance += advance;
		int steps = Mathf.FloorToInt(currentShieldAdvance);
		shieldX += steps;
		currentShieldAdvance -= steps;
		return steps;
	}

	/// <summary>
	/// Queued reinforcements count as bosses still to come, so the stage list is only checked when
	/// the queue is empty.
	/// </summary>
	public bool HasRemainingBosses()
	{
		bool hasBosses = remainingReinforcements.Count > 0;
		if (!hasBosses)
		{
			for (int i = 0; i < stages.Count && !hasBosses; i++)
			{
				hasBosses = stages[i].isBoss && stages[i].state.IsAlive();
			}
		}
		return hasBosses;
	}

	public MapTileInfo GetCurrentTile()
	{
		MapTileInfo result = null;
		if (isMapGenerated)
		{
			result = tiles[playerPosition.x, playerPosition.y];
		}
		return result;
	}
}
