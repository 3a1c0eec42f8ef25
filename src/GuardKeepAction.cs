/*
 * Holds a looping guard animation, polling the guard every recheckInterval seconds and ending the
 * animation once the guard should no longer be raised.
 */
using System.Collections;
using UnityEngine;

public class GuardKeepAction : SimpleAnimatedAction
{
	public float recheckInterval = 0.1f;
	public Guard guard;

	public override bool ShouldPerform()
	{
		// Always ready, skipping the base cooldown check.
		return true;
	}

	protected override bool IsLoopingAnimation()
	{
		return true;
	}

	public override	void Perform()
	{
		base.Perform();
		StartCoroutine(GuardEndCheckCoroutine());
	}

	private IEnumerator GuardEndCheckCoroutine()
	{
		var wait = new WaitForSeconds(recheckInterval);
	    while(guard.ShouldRaiseGuard())
	    {
	        yield return wait;
	    }
	    _animationController.EndAnimation(false);
	}
}
