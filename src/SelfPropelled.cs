/*
 * Adds a constant acceleration to the rigidbody every physics step. The acceleration is mirrored
 * when the object's world x scale is negative, so a flipped object accelerates the other way.
 */
using UnityEngine;

public class SelfPropelled : SafeBehaviour {
    public Vector2 acceleration;

    private Rigidbody2D _rigidbody;

    protected override void Initialize() {
        base.Initialize();

        _rigidbody = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate() {
        _rigidbody.velocity += Time.fixedDeltaTime * acceleration.FlipIfNeeded(transform.lossyScale.x < 0f);
    }
}
