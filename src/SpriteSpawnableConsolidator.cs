/*
 * A spawn step that reports Consolidation as its order. It gathers every SpriteSpawnable under the
 * parent, along with their shadows, and groups their renderers by shared material into one
 * TextureConsolidator each. Each consolidator then combines its sprites, and its color can be
 * blended toward the parent renderer's color. Consolidators from a previous Spawn are destroyed
 * first, so repeated calls don't stack.
 */
using System.Collections.Generic;
using UnityEngine;

//! Combine sprites from a single material
public class SpriteSpawnableConsolidator : BaseSpawner {
    /// <summary>
    /// Keyed by shared material: one consolidator per distinct material.
    /// </summary>
    private readonly Dictionary<Material, TextureConsolidator> _consolidators = new Dictionary<Material, TextureConsolidator>();

    public SpriteSpawnable[] excludePrefabs;

	[Range(0, 1)]
    [Tooltip("How much the spawnables are affected by the parent renderer's color.")]
	public float colorInheritance;

    private bool _hasShadows;

    public override void Spawn() {

		// Consolidate
		SpriteSpawnable[] spawnables = transform.parent.GetComponentsInChildren<SpriteSpawnable>();

		ClearConsolidators();
		AddSprites(spawnables);
		ConsolidateSprites();
    }

    private void ClearConsolidators()
    {
        foreach(TextureConsolidator consolidator in _consolidators.Values)
        {
            if(!consolidator.IsNull())
                Destroy(consolidator);
        }

        _consolidators.Clear();
    }

    private void AddSprites(SpriteSpawnable[] spawnables) {
		for (int i = 0; i < spawnables.Length; i++) {
			if (!IsExcluded(spawnables[i])) {
				AddSprite(spawnables[i]);

				SpriteSpawnableShadow spawnableShadow = spawnables[i].GetShadow();
				// Consolidate shadow as well
				if (spawnableShadow != null)
                    AddSprite(spawnableShadow);
            }
		}
    }

    private void AddSprite(PoolObject obj)
    {
        SpriteRenderer renderer = obj.GetSpriteRenderer();

        Material material = renderer.sharedMaterial;

        TextureConsolidator consolidator;
        if (!_consolidators.TryGetValue(material, out consolidator))
        {
            // Created as a child of this object.
            consolidator = Instantiate(Managers.Spawn.textureConsolidatorPrefab, transform);
            _consolidators.Add(material, consolidator);
        }

        consolidator.AddSprite(obj, renderer);
    }

    private bool IsExcluded(SpriteSpawnable spawnable) {
		bool excluded = false;

		// Prefab GameObjects are compared, and the loop stops at the first match.
		for (int i = 0; i < excludePrefabs.Length && !excluded; excluded = excludePrefabs[i].gameObject == spawnable.Prefab.gameObject, i++);

		return excluded;
	}

	private void ConsolidateSprites() {
		if (colorInheritance > 0 && _hasShadows) {
			Log.Err("Consolidating shadows with color inheritance higher than zero; this will result in colored shadows.");
		}

		foreach (TextureConsolidator consolidator in _consolidators.Values)
		{
			consolidator.ConsolidateSprites();

			if (colorInheritance > 0) {
				// With colorInheritance 0.25, the result is 75% the consolidator's own color and
				// 25% the parent renderer's.
				Color color = Color.Lerp(consolidator.GetSpriteRenderer().color, GetComponentInParent<SpriteRenderer>().color, colorInheritance);
				consolidator.GetSpriteRenderer().color = color;
			}
		}
	}

	public override SpawnOrderEnum GetSpawnOrder() {
		return SpawnOrderEnum.Consolidation;
	}
}
