/*
 * Throws the destroyed object as a free physics body. At death it turns non-kinematic, takes
 * destroyedVelocity away from the hit side and uses destroyedGravity, and it spins if an angular
 * velocity is set. The death coroutine ends once the object drops below the height it started
 * from.
 */
using System.Collections;
using UnityEngine;

public class DestroyableDeathSequence_KnockAway : DestroyableDeathSequence {
  [Header("Knockback")]
  public Vector2 destroyedVelocity = new Vector2(5f, 5f);
  public float destroyedAngularVelocity = 100f;
  public float destroyedGravity = 2f;

  private Rigidbody2D _rigidbody;

  private float _baseY;

  protected override void Initialize() {
    base.Initialize();

    _rigidbody = GetComponent<Rigidbody2D>();
  }

  protected override void StartDeath(Vector2 knockbackVelocity) {
    base.StartDeath(knockbackVelocity);

    _baseY = transform.position.y;

    var hitFromLeft = knockbackVelocity.x > 0f;

    _rigidbody.isKinematic = false;
    // A hit from the left keeps destroyedVelocity as set, and any other hit mirrors it. The spin
    // is flipped in the opposite case.
    _rigidbody.velocity = destroyedVelocity.FlipIfNeeded(!hitFromLeft);
    _rigidbody.gravityScale = destroyedGravity;
    if (destroyedAngularVelocity != 0f) {
      StartCoroutine(_rigidbody.transform.ClampedRotateCoroutine(destroyedAngularVelocity.FlipIfNeeded(hitFromLeft)));
    }
  }

  protected override IEnumerator ProcessDeathCoroutine() {
    var wait = new WaitForEndOfFrame();
    // With the default upward velocity the object first rises, then the loop runs until it falls
    // below _baseY.
    while (transform.position.y >= _baseY) {
      yield return wait;
    }
  }
}
