/*
 * A foreground scene piece that builds its own ground and water when it is initialized, with both
 * parented to itself. It instantiates the ground prefab if one is set. When a water prefab is set,
 * it first records the water fluid level and then pops a water object from the pool. In both
 * scoring modes, its usability is the base result capped by the level the stage allows for its
 * terrain and feature lists.
 */
using UnityEngine;

public class SceneForeground : SceneComponent
{
	[Header("Override Background")]
	[Tooltip("This value determines the chance that the background, in either mode, will be overriden with a specific one rather than follow the normal rules.")]
	public float chanceToOverrideBackground;
	[Tooltip("The background used to override, as per the above.")]
	public SceneComponent overridenBackground;
	[Tooltip("This value determines the chance that, in Conquest mode, the background will be selected according to the current tile, as opposed to a neighbouring tile. This value is typically  0 for terrain foregrounds and nonzero for feature foregrounds.")]
	public float chanceToReuseTileForBackground = 0f;
	
	[Header("Horizon")]
	[Tooltip("The height of the horizon line. In other words, the height the camera must be at for the background layers to align at their default positions.")]
	public float horizonLevel;
	
	[Header("Ground")]
	[Tooltip("The ground prefab, if this foreground has ground.")]
	public Ground groundPrefab;
	[Tooltip("The ground's height, used specifically as the minimumaltitude for flying enemies, so for stages like bridges,this is the bridge's height, not the sea floor's.")]
	public float groundLevel;

	[Header("Water")]
	[Tooltip("The water prefab, if this foreground has water.")]
	public Water waterPrefab;
	[Tooltip("The water height, if any.")]
	public float waterLevel;

	[Header("Hills")]
	[Tooltip("The prefab that creates the hills, if this foreground has any.")]
	public BaseSpawner hillSpawnerPrefab;
	
	protected override void Initialize()
	{
		base.Initialize();
		
		// Ground registers its collider as the scene's ground collider during its own Initialize.
		if (groundPrefab != null) { Instantiate(groundPrefab, transform); }
		if (waterPrefab != null)
		{
			// Water reads the fluid level in its Initialize, so the level is set before the water
			// object is popped.
			Managers.Fluid.SetFluid(FluidEnum.Water, waterLevel);
			Managers.Pool.PopFromPool<Water>(waterPrefab, transform, true, true);
		}
	}

	public override TerrainUsabilityEnum GetUsability(StageInfo stage, MapTileInfo tileInfo)
		=> FilterUsability(stage, base.GetUsability(stage, tileInfo));

	public override TerrainUsabilityEnum GetDebugUsability(StageInfo stage, WorldTypeInfo worldInfo)
		=> FilterUsability(stage, base.GetDebugUsability(stage, worldInfo));
	
	/// <summary>
	/// The lower of the two levels wins. For example, a tile TerrainMatch with a stage limit of
	/// FeatureMatch gives FeatureMatch, and NoMatch on either side gives NoMatch.
	/// </summary>
	private TerrainUsabilityEnum FilterUsability(StageInfo stage, TerrainUsabilityEnum tileUsability)
		// Foreground can limit tile usability, i.e. if it's only usable with lava on the
		// actual tile, but it's not a lava foreground, and the tile has lava, it becomes
		// a feature match rather than a terrain match
		=> (TerrainUsabilityEnum)Mathf.Min(
			(int)stage.GetForegroundUsability(terrainTypes, featureTypes),
			(int)tileUsability);
}
