/*
 * Each time the object is popped from the pool, one of materials is chosen at random and assigned
 * to its sprite renderer.
 */
using UnityEngine;

public class RandomMaterial : SafeBehaviour, IPoppable {

	public Material[] materials;

	public void OnPop(bool isNew) {
		GetSpriteRenderer().material = RandomUtils.RandomElement(materials);
	}
}
