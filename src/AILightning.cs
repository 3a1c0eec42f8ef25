/*
 * Extends homing lightning: each pop adds extra remaining segments, and homing chance scales the
 * inherited homing factor.
 */
using UnityEngine;

public class AILightning : HomingLightning
{
	[Header("AI Lightning")]
	public DiffRandomInt additionalSegments;
	public DiffFloat homingChance;

	public override void OnPop(bool isNew)
	{
		base.OnPop(isNew);
		_remainingSegments += additionalSegments;
	}

	protected override float GetHomingChance()
	{
		return _homingFactor * homingChance;
	}
}
