/*
 * Picks one index at init and uses it for every renderer, so paired sprites always match. The
 * index range comes from the first entry's array, so every other sprites array must be at least
 * that long.
 */
using System;
using UnityEngine;

public class RandomPairedSprites : SafeBehaviour {

	public RendererSprites[] rendererSprites;

	protected override void Initialize() {
		base.Initialize();

		int index = RandomUtils.RangeNoRepeat(0, rendererSprites[0].sprites.Length - 1);

		for (int i = 0; i < rendererSprites.Length; i++) {
			rendererSprites[i].renderer.sprite = rendererSprites[i].sprites[index];
		}
	}

	/// <summary>
	/// One renderer and its candidate sprites, serializable so they can be set in the inspector.
	/// </summary>
	[Serializable]
	public class RendererSprites {
		public SpriteRenderer renderer;
		public Sprite[] sprites;
	}
}
