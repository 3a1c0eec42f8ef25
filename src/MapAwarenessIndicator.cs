/*
 * Shows an actor's awareness on the map with two child sprites: both hidden when unaware, the
 * discovered one, or the lost one. It starts unaware when initialized and follows the owner's map
 * visibility.
 */
using UnityEngine;

public class MapAwarenessIndicator : SafeBehaviour
{
	public SpriteRenderer discoveredIndicator;
	public SpriteRenderer lostIndicator;

	protected override void Initialize () {
		base.Initialize();
		SetAwareness(AwarenessEnum.Unaware);
	}

	public void SetAwareness (AwarenessEnum awareness) {
		switch (awareness) {
			case AwarenessEnum.Unaware:
			// Any value not listed falls back to hiding both sprites, the same as Unaware.
			default:
				discoveredIndicator.SetGameObjectActive(false);
				lostIndicator.SetGameObjectActive(false);
				break;
			case AwarenessEnum.Discovered:
				discoveredIndicator.SetGameObjectActive(true);
				lostIndicator.SetGameObjectActive(false);
				break;
			case AwarenessEnum.Lost:
				discoveredIndicator.SetGameObjectActive(false);
				lostIndicator.SetGameObjectActive(true);
				break;
		}
	}

	public void SetVisibility (MapVisibilityEnum visibility) {
		discoveredIndicator.SetRendererVisibility(visibility);
		lostIndicator.SetRendererVisibility(visibility);
	}
}
