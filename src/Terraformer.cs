/*
 * Moving effect that terraforms the map tiles beneath it. Each frame it samples a diamond of
 * points tileWidth across at half-unit steps and converts each point to a map tile. The first time
 * an in-map tile is seen, the map scene manager replaces its terrain from the replacement table or
 * the default, optionally removing stages and features. Preload warms the pool with sprites for
 * the default terrain.
 */
using System.Collections.Generic;
using UnityEngine;

public class Terraformer : Preloadable {

	public TerrainEnum defaultNewTerrain;
	[ArrayElementTitle("originalTerrain")]
	public TerrainReplacement[] terrainReplacements;
	public bool removeStages;
	public bool removeFeatures;
	public GameObject shieldHitEffect;

	MapState _mapState;
	MapSceneManager _mapSceneManager;
	
	/// <summary>
	/// Records every tile already handled, out-of-map ones included, so each is processed at most
	/// once per instance.
	/// </summary>
	private HashSet<Vector2i> _terraformedPositions = new HashSet<Vector2i>();
	public float tileWidth = 1;

	protected override void Initialize() {
		base.Initialize();
		_mapState = Managers.MapState;
		_mapSceneManager = Managers.MapScene;
	}

	protected override void Preload (PoolManager pool, int instances = -1) {
		base.Preload(pool, instances);
		MapTerrainSprite[] terrainSprites = Managers.MapScene.mapRenderer.terrainTiles;
		for (int s = 0; s < terrainSprites.Length; s++) {
			if (terrainSprites[s].terrainType == defaultNewTerrain) {
				// Pool size grows with the square of tileWidth: width 2 gives 40 sprites.
				terrainSprites[s].EnsurePreloaded(pool, (int)(tileWidth*tileWidth*10));
			}
		}
	}
	
	void Update () {
		Vector2 position = GetPosition();
		float maxHalfTile = tileWidth/2;
		// At each x offset, y spans the half width minus |x|, tracing a diamond. With tileWidth 2,
		// the columns hold 1, 3, 5, 3 and 1 samples, 13 in all.
		for (float x = -maxHalfTile; x <= maxHalfTile; x += 0.5f) {
			float halfTile = maxHalfTile - Mathf.Abs(x);
			for (float y = -halfTile; y <= halfTile; y += 0.5f) {
				Terraform(MapUtils.SceneToMapPosition(position+new Vector2(x, y)));
			}
		}
	}

	void Terraform (Vector2i tilePosition) {	
		// Don't terraform the same tile twice.
		if (!_terraformedPositions.Contains(tilePosition)) {
			_terraformedPositions.Add(tilePosition);
			// Ensure that it is a valid tile. Tiles outside the map are not regarded as valid.
			if (_mapState.IsWithinMap(tilePosition)) {
				TerraformNewTile(tilePosition);
			}
		}
	}
	
	void TerraformNewTile (Vector2i tilePosition) {
		// The effect shows when the tile lies at or west of the shield column and is re-toggled
		// for each newly terraformed tile.
		bool shieldHit = _mapState.shieldX >= tilePosition.x;
		// Check if effect has changed active status.
		shieldHitEffect.SetActive(shieldHit);
		// Change tile.
		_mapSceneManager.Terraform(tilePosition, GetNewTerrain(_mapState.GetTile(tilePosition).terrain), removeStages, removeFeatures);
	}

	TerrainEnum GetNewTerrain (TerrainEnum oldTerrain) {
		TerrainEnum newTerrain = defaultNewTerrain;
		bool found = false;
		// The first matching replacement wins; unmatched terrain becomes defaultNewTerrain.
		for (int r = 0; r < terrainReplacements.Length && !found; r++) {
			if (terrainReplacements[r].originalTerrain == oldTerrain) {
				newTerrain = terrainReplacements[r].newTerrain;
				found = true;
			}
		}
		return newTerrain;
	}

	[System.Serializable]
	public class TerrainReplacement {
		public TerrainEnum originalTerrain;
		public TerrainEnum newTerrain;
	}
}
