/*
 * Throws a pooled grenade from the hand anchor at the aim angle chosen on activation. The throw
 * happens on the Throw animation event, not at activation. The _thrown flag is reset in Activate,
 * so each activation throws at most one grenade even if the event fires again. Preload also
 * prepares the grenade and explosion prefabs.
 */
using UnityEngine;

public class GrenadeModule : AimableModule
{
	public Grenade grenadePrefab;
	public DeployedHitbox explosionPrefab;
	public float hapticsIntensity;

	private ModuleAnchor _anchor;
	private bool _thrown;

	protected override void Preload(PoolManager pool, int instances = -1)
	{
		base.Preload(pool, instances);
		grenadePrefab.EnsurePreloaded(pool, instances);
		explosionPrefab.EnsurePreloaded(pool, instances);
	}

	public override void SetPlayerForm(PlayerFormModuleHandler moduleHandler, PlayerForm character, int moduleIndex, bool isPassive = false)
	{
		base.SetPlayerForm(moduleHandler, character, moduleIndex, isPassive);
		_anchor = _moduleHandler.GetAnchor(ModuleAnchorType.Hand);
	}

	public override ModuleAnimType GetAnimationType()
	{
		return ModuleAnimType.Throw;
	}

	protected override void Activate()
	{
		base.Activate();
		_thrown = false;
	}

	public override void HandleAnimationEvent(AnimationEventEnum action, AnimEventParams parameters)
	{
		if (action == AnimationEventEnum.Throw && !_thrown)
		{
			_thrown = true;
			PlayerEntity playerEntity = _playerForm.GetPlayerEntity();
			Grenade grenade = _pool.PopFromPool<Grenade>(grenadePrefab);
			// The player entity is told about the shot, with the haptics intensity, before the
			// grenade is launched with the explosion prefab.
			playerEntity.OnProjectileShot(grenade, hapticsIntensity);
			grenade.UpdateMaterial();
			grenade.ThrowFrom(_anchor.GetPosition(), _entity, explosionPrefab, GetCurrentAngle());
		}
	}
}
