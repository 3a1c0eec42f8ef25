/*
 * Drives the actor at a fixed velocity from startTime to stopTime seconds after initialization,
 * reapplying it every frame, then stops it. For example, startTime 1 and stopTime 3 wait one
 * second and then move for two.
 */
using System.Collections;
using UnityEngine;

public class ForcedMovement : SafeBehaviour
{
	public Vector2 velocity;
	public float startTime;
	public float stopTime;

	private BaseActor _actor;

	protected override void Initialize()
	{
		base.Initialize();
		_actor = GetComponent<BaseActor>();
		StartCoroutine(MovementCoroutine());
	}

	private IEnumerator MovementCoroutine()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(startTime);
		yield return TimeUtils.TransitionCoroutine_Frame(Move, stopTime - startTime);
		_actor.SetMoving(false);
		_actor.SetVelocity(Vector2.zero, HitStopInteractionEnum.ApplyAfterHitStop);
	}

	private void Move(float x)
	{
		_actor.SetMoving(true);
		_actor.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
		_actor.SetAnimatorVelocity(velocity);
		// A zero x leaves the facing unchanged.
		if (velocity.x != 0)
		{
			_actor.SetFacingRight(velocity.x > 0);
		}
	}
}
