/*
 * Decides whether an AI-controlled attack may start, and which variant it plays. ShouldPerform
 * chains several checks in order: the base check, being on screen, reach, the gun and finally the
 * attack token. Once one check fails the result stays false. SelectVariant picks the angle variant
 * nearest the direction to the target when any are configured. Perform starts the optional
 * warning, and OnEnded returns any held token and stops the warning, so a token taken in
 * ShouldPerform is released when the attack ends.
 */
using UnityEngine;

public class AIAttack : Attack, IAttackTokenRequester
{
	[Tooltip("Angles that this attack can be performed in, and associated animations.")]
	[ArrayElementTitle("angle")]
	public AngleAttackVariant[] angleVariants;
	public float minRange;
	/// <summary>
	/// A maxRange of zero or less removes the upper limit; see WithinReach.
	/// </summary>
	public float maxRange;

	EnemyManager _enemyManager;
	AITargeting _targeting;
	AttackWarning _attackWarning;
	/// <summary>
	/// Set by a successful ShouldPerform and handed back to the enemy manager in OnEnded.
	/// </summary>
	AttackToken _attackToken;

	protected override void Initialize()
	{
		base.Initialize();

		_enemyManager = Managers.Enemy;

		_targeting = _form.GetComponent<AITargeting>();
		_attackWarning = this.GetComponent<AttackWarning>(false);
	}

	public override bool ShouldPerform()
	{
		bool shouldPerform = base.ShouldPerform();

		//
		// Can't attack offscreen
		//
		shouldPerform = shouldPerform && _form.IsOnScreen();

		Vector2 distance = _targeting.GetDistanceToTarget();

		// Reach
		shouldPerform = shouldPerform && WithinReach(distance);

		// Gun requires special checks
		if(shouldPerform && gun != null)
		{
			shouldPerform = gun.CanAttack() == CanAttackEnum.Enabled;
		}

		// Assign attack token
		if(shouldPerform)
		{
			var attackTokenType = _entity.GetAttackTokenType();
			if(attackTokenType != AttackTokenType.None)
			{
				_attackToken = _enemyManager.GetAttackToken(attackTokenType, this);
				shouldPerform &= _attackToken != null;
			}
		}

		return shouldPerform;
	}

	protected override AttackVariant SelectVariant()
	{
		AttackVariant variant = null;

		// Angle variants are selcted by angle to target
		if(angleVariants.Length > 0)
		{
			// The distance is mirrored when the form faces left, so the angle is relative to
			// facing; the cast then truncates it to whole degrees.
			int angleToTarget = (int)_targeting.GetDistanceToTarget().FlipIfNeeded(!_form.IsFacingRight()).VectorToAngle360();
			variant = SelectAngleVariant(angleToTarget);
		}
		else
		{
			variant = base.SelectVariant();
		}

		return variant;
	}

	AttackVariant SelectAngleVariant(int angle)
	{
		AttackVariant variant = null;
		int smallestAngleDifference = int.MaxValue;

		for(int i = 0; i < angleVariants.Length; i++)
		{
			// Differences are plain absolute values: a target at 350 with variants at 0 and 315
			// gives differences of 350 and 35, so 315 wins. On equal differences the earlier
			// variant stays, because the test is strict.
			int angleDifference = Mathf.Abs(angleVariants[i].angle - angle);
			if(angleDifference < smallestAngleDifference)
			{
				variant = angleVariants[i];
				smallestAngleDifference = angleDifference;
			}
		}

		return variant;
	}

	protected override AttackVariant SelectEquivalentVariant(AttackVariant variant)
	{
		AttackVariant equivalent = null;

		// Angle variants have equivalent variants based on their angle
		var angleVariant = variant as AngleAttackVariant;
		if(angleVariant != null)
		{
			// The loop stops at the first variant with the same angle; a non-angle variant or no
			// match falls back to defaultVariant.
			for(int i = 0; i < angleVariants.Length && equivalent == null; i++)
			{
				if(angleVariants[i].angle == angleVariant.angle)
				{
					equivalent = angleVariants[i];
				}
			}
		}

		// Return the default variant if everything fails
		if(equivalent == null)
		{
			equivalent = defaultVariant;
		}

		return equivalent;
	}

	/// <summary>
	/// Checks if this attack is usable considering there's an enemy target within range of this attack.
	/// </summary>
	public bool WithinReach(Vector2 targetDistance)
	{
		bool shouldPerform = false;
		// Without an enemy target the result is always false. Example: with minRange 2 and
		// maxRange 5, a distance of 6 gives false; with maxRange 0 it gives true.
		if(_targeting.HasEnemyTarget())
		{
			float distanceMagnitude = targetDistance.magnitude;

			// Min range check
			shouldPerform = distanceMagnitude >= minRange;

			// Max range check
			if(maxRange > 0)
			{
				shouldPerform &= distanceMagnitude <= maxRange;
			}
		}
		return shouldPerform;
	}

	public override void Perform()
	{
		if(_attackWarning != null)
		{
			_attackWarning.StartWarning();
		}
		base.Perform();
	}

	protected override void OnEnded(bool cancelled)
	{
		base.OnEnded(cancelled);

		if(_attackToken != null)
		{
			_enemyManager.ReturnAttackToken(ref _attackToken);
		}

		if(_attackWarning != null)
		{
			_attackWarning.StopWarning();
		}
	}
}
