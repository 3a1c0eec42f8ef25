/*
 * Pooled light ray that is placed and rotated from a direction, and fades its renderer alpha in
 * over appearanceDuration each time it is enabled.
 */
using UnityEngine;

public class LightRay : PoolObject {
    //Properties
    [TooltipAttribute("How much to fade opacity over time on appearing.")]
    public float appearanceDuration = 1;

    public void Init(Vector2 position, Vector2 direction) {
        SetPosition(position);
        transform.SetRotation(90 - DirectionUtils.VectorToAngle360(direction));
    }

	void OnEnable() {
		StartCoroutine(TimeUtils.TransitionCoroutine_Frame((alpha) => _renderer.SetAlpha(alpha), appearanceDuration, false));
    }
}
