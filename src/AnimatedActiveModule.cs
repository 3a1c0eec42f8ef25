/*
 * Adds a character animation to activation through the module handler. The full cooldown starts
 * only when the animation reports a stopped state, not at activation.
 */
using UnityEngine;

public abstract class AnimatedActiveModule : ActiveModule
{
	[Tooltip("Duration of the character animation.")]
	public float animationDuration;

	public abstract ModuleAnimType GetAnimationType();

	protected override void Activate()
	{
		base.Activate();
		ModuleAnimType animationType = GetAnimationType();
		// ModuleAnimType.None skips the handler call, so no animation plays.
		if (animationType != ModuleAnimType.None)
		{
			_moduleHandler.Animate(this, animationType, GetAnimationDuration(), GetAnimationDirection());
		}
	}

	public virtual float GetAnimationDuration()
	{
		return animationDuration;
	}

	public virtual Direction GetAnimationDirection()
	{
		return Direction.Forward;
	}

	public override void AnimationStateChanged(AnimState oldState, AnimState newState)
	{
		base.AnimationStateChanged(oldState, newState);
		if (newState.IsStopped())
		{
			// The cooldown begins when the animation ends, so the time spent animating does not
			// count against it.
			SetCooldown(cooldown);
		}
	}
}
