/*
 * Tips the object over. At death it starts a rotation around pivotOffset that accelerates in the
 * knockback direction. The death coroutine waits until the object has tipped past horizontal, then
 * stops the rotation and snaps the angle to exactly 90 degrees in that direction. It then holds
 * still for fallenUnblinkingLifetime and blinks for fallenBlinkingLifetime.
 */
using System.Collections;
using UnityEngine;

public class DestroyableDeathSequence_FallOver : DestroyableDeathSequence {
  public float angularSpeed = 90f;
  public float angularAcceleration = 90f;
  public Vector3 pivotOffset;

  public float fallenUnblinkingLifetime = 1f;
  public float fallenBlinkingLifetime = 0.5f;

  private Rigidbody2D _rigidbody;

  private bool _fallingRight;
  private Coroutine _rotateCoroutine;

  protected override void Initialize() {
    base.Initialize();

    _rigidbody = GetComponent<Rigidbody2D>();
  }

  protected override void StartDeath(Vector2 knockbackVelocity) {
    base.StartDeath(knockbackVelocity);

    // A knockback with zero x counts as falling left.
    _fallingRight = knockbackVelocity.x > 0f;
    _rotateCoroutine = StartCoroutine(_rigidbody.transform.ClampedRotateCoroutine(
        angularSpeed.FlipIfNeeded(_fallingRight), angularAcceleration.FlipIfNeeded(_fallingRight), pivotOffset));
  }

  protected override IEnumerator ProcessDeathCoroutine() {
    var wait = new WaitForEndOfFrame();
    while (!HasFallen()) {
      yield return wait;
    }

    StopCoroutine(_rotateCoroutine);
    _rigidbody.transform.SetRotation(90f.FlipIfNeeded(_fallingRight));

    yield return new WaitForSeconds(fallenUnblinkingLifetime);
    yield return SpriteUtils.BlinkCoroutine(_visible, fallenBlinkingLifetime);
  }

  private bool HasFallen() {
    // Converts the current rotation angle into a unit vector and treats a negative y component as
    // fallen.
    var direction = _rigidbody.transform.GetRotation().AngleToUnaryVector();
    return direction.y < 0f;
  }
}
