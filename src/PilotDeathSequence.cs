/*
 * Drives the death of a pilot actor. It plays the death animation and hands the knockback velocity
 * to the actor. After the base coroutine it waits one second and then blinks the actor for one
 * second. It also reports a one-second post-death delay.
 */
using System.Collections;
using UnityEngine;

public class PilotDeathSequence : BaseDeathSequence {
  private BaseActor _actor;

  protected override void Initialize() {
    base.Initialize();
    _actor = GetComponent<BaseActor>();
  }

  protected override void StartDeath(Vector2 knockbackVelocity) {
    base.StartDeath(knockbackVelocity);
    AnimateDeath();
    _actor.SetKnockbackVelocity(knockbackVelocity);
  }

  protected override IEnumerator ProcessDeathCoroutine() {
    yield return base.ProcessDeathCoroutine();
    yield return new WaitForSeconds(1f);
    yield return SpriteUtils.BlinkCoroutine(_actor, 1f);
  }

  public override float GetPostDeathDelay() {
    return 1f;
  }
}
