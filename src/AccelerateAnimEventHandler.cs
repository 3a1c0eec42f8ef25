/*
 * Drives an actor's velocity from animation events. StartMovement and StopMovement each replace
 * the running coroutine with an acceleration or braking loop that steps every 0.1 seconds. Both
 * loops share _movementState. Starting the other loop, or the animation leaving its play state,
 * changes that value, so the current loop exits at its next step. Friction is switched off while
 * accelerating and restored when braking finishes or the animation state changes.
 */
using System.Collections;
using UnityEngine;

public class AccelerateAnimEventHandler : SafeBehaviour
{
	const float TimeSlice = 0.1f;

	public Vector2 accelerationPerSecond = new Vector2(5f, 0f);
	public Vector2 brakingPerSecond = new Vector2(5f, 0f);
	public float accelerateDuration = 1f;
	public float brakeDuration = 1f;

	BaseActor _actor;
	/// <summary>
	/// Shared stop signal: each coroutine loops only while this still holds the value it set.
	/// </summary>
	MovementStateEnum _movementState;
	Coroutine _movementCoroutine;

	protected override void Initialize()
	{
		base.Initialize();
		
		_actor = this.GetComponentInParent<BaseActor>();
		_actor.GetComponent<AnimationEventRelay>().onAnimationEvent += OnAnimationEvent;
		this.GetComponentInParent<AnimationController>().stateChanged += OnStateChanged;
	}

	public void OnAnimationEvent(AnimationEventEnum action, AnimEventParams parameters)
	{
		switch(action)
		{
			case AnimationEventEnum.StartMovement:
				// Stopping the old coroutine first keeps only one loop adjusting velocity at a
				// time.
				if(_movementCoroutine != null) StopCoroutine(_movementCoroutine);
				_movementCoroutine = StartCoroutine(AccelerateCoroutine());
				break;
			case AnimationEventEnum.StopMovement:
				if(_movementCoroutine != null) StopCoroutine(_movementCoroutine);
				_movementCoroutine = StartCoroutine(BrakeCoroutine());
				break;
		}
	}

	public void OnStateChanged(AnimState oldState, AnimState newState)
	{
		// Leaving the playing animation stops both coroutines at their next step and restores
		// friction.
		if(newState != AnimState.Play)
		{
			_movementState = MovementStateEnum.Stopped;
			_actor.SetState(PhysicalStateEnum.Frictionless, false);
		}
	}

	IEnumerator AccelerateCoroutine()
	{
		var wait = new WaitForSeconds(TimeSlice);

		_movementState = MovementStateEnum.Accelerating;
		_actor.SetState(PhysicalStateEnum.Frictionless, true);
		// The per-second rate is scaled to one slice: (5, 0) becomes (0.5, 0) added every 0.1 s,
		// about 5 units/s over the default 1 s duration.
		var acceleration = accelerationPerSecond * TimeSlice;
		float endTime = Time.time + accelerateDuration;
		while(Time.time < endTime && _movementState == MovementStateEnum.Accelerating)
		{
			// The step is mirrored when facing left, so acceleration always points the way the
			// actor faces.
			_actor.SetVelocity(_actor.GetVelocity() + acceleration.FlipIfNeeded(!_actor.IsFacingRight()), HitStopInteractionEnum.ApplyAfterHitStop);
			yield return wait;
		}
	}

	IEnumerator BrakeCoroutine()
	{
		var wait = new WaitForSeconds(TimeSlice);

		_movementState = MovementStateEnum.Braking;
		var braking = brakingPerSecond * TimeSlice;
		float endTime = Time.time + brakeDuration;
		while(Time.time < endTime && _movementState == MovementStateEnum.Braking)
		{
			var velocity = _actor.GetVelocity();
			// Each slice applies the braking step through SubstractIgnoreSign before writing the
			// velocity back.
			velocity.SubstractIgnoreSign(braking);
			_actor.SetVelocity(velocity, HitStopInteractionEnum.ApplyAfterHitStop);
			yield return wait;
		}

		// Friction returns when braking ends, even if interrupted by an animation state change.
		_actor.SetState(PhysicalStateEnum.Frictionless, false);
	}
}
