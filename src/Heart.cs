using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI Element that represents a player heart.
/// </summary>
public class Heart : SafeBehaviour
{

	// Members

	public Sprite[] heartSprites;
	public Image heartImage;

	// Public methods

	public void SetHealth(int health)
    {
		// health is 0 - 40
		int fragments = health / DamageConstants.HealthPerHeartFragment;
		this.heartImage.sprite = this.heartSprites[DamageConstants.FragmentsPerHeart - fragments];
	}
}
