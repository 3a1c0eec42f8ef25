/*
 * Animated action that plays one configured clip, used both normally and as its ground animation.
 */
using UnityEngine;

public class SimpleAnimatedAction : BaseAnimatedAction
{
	public AnimationClip animationClip;

	protected override AnimationClip GetAnimation()
	{
		return animationClip;
	}

	protected override AnimationClip GetGroundAnimation()
	{
		return animationClip;
	}
}
