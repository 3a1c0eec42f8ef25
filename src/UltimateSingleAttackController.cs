/*
 * Drives a pooled deployable alongside each phase. It is popped and placed at the form center plus
 * an offset in Deploy, optionally parented to the player, then told to attack, retract and finish.
 * The reference is dropped once the retract has ended.
 */
using UnityEngine;

public class UltimateSingleAttackController : UltimateController
{
	[Header("Deployable")]
	public UltimateAttackDeployable deployablePrefab;
	public Vector2 deployableOffset;
	public bool forceFacingRight;
	UltimateAttackDeployable _deployable;

	protected override void Preload(PoolManager pool, int instances = -1)
	{
		base.Preload(pool);
		deployablePrefab.EnsurePreloaded(pool, GameConstants.SmallPreloadAmount);
	}

	protected override void UltimateCharge()
	{
		base.UltimateCharge();
		if (forceFacingRight)
		{
			// Forces the form to face right during charge when forceFacingRight is set.
			_form.SetFacingRight(true, false);
		}
	}

	protected override void UltimateDeploy()
	{
		base.UltimateDeploy();
		_deployable = Managers.Pool.PopFromPool(deployablePrefab,
			deployablePrefab.childToPlayer ? transform : null);
        _deployable.SetPosition(_form.GetCenter() + deployableOffset);
        _deployable.SetPlayer(_entity, _form);
		_deployable.Deploy();
	}

	protected override void UltimateAttack()
	{
		base.UltimateAttack();
		_deployable.Attack();
	}

	public override void UltimateRetract()
	{
		base.UltimateRetract();

		_deployable.Retract();
	}

	protected override void RetractEnded()
	{
		base.RetractEnded();
		_deployable.RetractEnded();
		_deployable = null;
	}
}
