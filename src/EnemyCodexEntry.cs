/*
 * An asset describing how one enemy appears in the codex grid: sprites, animations, grid size,
 * offsets and row placement. Entries sort by row and then by position within the row through the
 * shared Comparer.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Calsatias/Enemy Codex Entry")]
public class EnemyCodexEntry : ScriptableObject {
	public class EntryComparer : IComparer<EnemyCodexEntry> {
		public int Compare(EnemyCodexEntry a, EnemyCodexEntry b) {
			// The subtraction gives a negative, zero or positive result as the comparer contract
			// requires.
			return a.GetOrder() - b.GetOrder();
		}
	}

	public static readonly EntryComparer Comparer = new EntryComparer();

	public EntityEnum enemy;
	public bool elite;

	public Sprite idleSprite;
	public Material material;
	public AnimationClip idleAnimation;
	public AnimationClip[] selectedAnimations;
	public int[] flipAnimations;

	public Vector2i gridSize = Vector2i.one;
	public Vector2 borderSize;

	[Tooltip("Offset of this option (border + sprite) with regards to what would be its position in the grid.")]
	public Vector2 anchorOffset;
	[Tooltip("Offset of the enemy sprite with regards to the border.")]
	public Vector2 spriteOffset;
	public bool adjustImageSizeToSprite = true;

	public int row;
	public int orderInRow;
	public bool ignoreHeightForRow;

	private int GetOrder() {
		// Row 2 with orderInRow 5 gives 205. Rows sort correctly only while orderInRow stays
		// between 0 and 99.
		return row * 100 + orderInRow;
	}
}
