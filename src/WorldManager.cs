/*
 * Looks up per-world data in the inspector-set worldTypes array and holds the fixed world counts
 * for each tier. Lookups return the first matching entry, or log an error and return null, and
 * GetTileTypes passes that null through. Initialize may replace the game's worlds with debug
 * worlds before any lookup.
 */
using UnityEngine;

public class WorldManager : BaseManager
{
	#region Components
	[Tooltip("World type information (terrain composition, etc.).")]
	public WorldTypeInfo[] worldTypes;
	#endregion

	#region Members
	/// <summary>
	/// Indexed by tier minus one, so tiers run from 1 to 6.
	/// </summary>
	private static readonly int[] WorldsPerTier = { 1, 2, 3, 2, 3, 1 };

	// Manager references
	private PoolManager _pool;
	private GameState _state;
	private GameFlowManager _gameFlowManager;

	#endregion

	#region Mananger
	protected override void Initialize()
	{
		base.Initialize();

		_pool = Managers.Pool;
		_state = Managers.GameState;
		_gameFlowManager = Managers.GameFlow;

		// Debug override for world type
		if (Managers.Debug.ShouldOverrideWorldType())
		{
			_state.CreateDebugWorlds(Managers.Debug.GetWorldType());
		}
	}
	#endregion

	#region Public Functions
	public WorldTypeInfo GetWorldInfo()
	{
		EnsureInitialized();
		return GetWorldInfo(_state.GetCurrentWorld().type);
	}

	public WorldTypeInfo GetWorldInfo(WorldType worldType)
	{
		WorldTypeInfo worldInfo = null;

		// Stops at the first match, so later entries with the same world type are ignored.
		for (int i = 0; i < worldTypes.Length && worldInfo == null; i++)
		{
			if (worldTypes[i].worldType == worldType)
			{
				worldInfo = worldTypes[i];
			}
		}

		if (worldInfo == null)
		{
			Log.Err("Could not retrieve world type information for world type " + worldType.ToString());
		}

		return worldInfo;
	}

	public TerrainEnum[] GetTileTypes(WorldType worldType)
	{
		TerrainEnum[] tileTypes = null;

		WorldTypeInfo worldInfo = GetWorldInfo(worldType);
		if (worldInfo != null)
		{
			tileTypes = worldInfo.terrainTypes;
		}

		return tileTypes;
	}

	public StageTypeEnum[] GetBannedStages()
	{
		return GetWorldInfo().bannedStages;
	}

	public static int GetWorldsPerTier(int tier)
	{
		return WorldsPerTier[tier-1];
	}

	public static int GetShortcutWorldIndex(int tier)
	{
		// Integer division picks the middle world: tier 3 has 3 worlds, 3/2 gives index 1, and
		// tier 1 gives index 0.
		return WorldsPerTier[tier-1]/2;
	}

	#endregion
}
