/*
 * Fires a held gun in bursts at the aim angle. SetPlayerForm reparents the gun to the chosen
 * anchor but keeps its authored local offset. Activate starts a coroutine that waits shootDelay
 * before the first shot and burstShotInterval before each later one. When the animation stops,
 * live projectiles can be removed.
 */
using System.Collections;
using UnityEngine;

public class GunModule : AimableModule
{
	[Tooltip("Gun that shoots when the module is activated.")]
	public PlayerGun gun;

	[Tooltip("Character animation to perform when shooting.")]
	public ModuleAnimType animationType;

	[Tooltip("What body part does the gun attach to.")]
	public ModuleAnchorType anchorType;

	public int burstShots = 1;

	public float burstShotInterval = 0.1f;

	[Tooltip("Remove the projectile if the actor's animation is interrupted.")]
	public bool removeProjectileifInterrupted = true;

    [Tooltip("Delay before the projectile is shot.")]
    public float shootDelay;

    [Tooltip("Offset from the parent character that the gun is moved to.")]
	public int zOffset;

	private ModuleAnchor _anchor;

	public override void SetPlayerForm(PlayerFormModuleHandler moduleHandler, PlayerForm character, int moduleIndex, bool isPassive = false)
	{
		base.SetPlayerForm(moduleHandler, character, moduleIndex, isPassive);
		// The local position is saved before reparenting and restored after MoveToAnchor, so the
		// authored offset survives both steps.
		Vector2 bakedGunPosition = gun.transform.localPosition;
		_anchor = moduleHandler.GetAnchor(anchorType);
		gun.transform.SetParent(_anchor.transform);
		_anchor.MoveToAnchor(gun, zOffset);
		gun.transform.localPosition = bakedGunPosition;
	}

	protected override void Activate()
	{
		base.Activate();
		StartCoroutine(ShootCoroutine());
	}

	public override ModuleAnimType GetAnimationType()
	{
		return animationType;
	}

	private IEnumerator ShootCoroutine()
	{
		for (int i = 0; i < burstShots; ++i)
		{
			// With burstShots 3, shootDelay 0.2 and interval 0.1, shots fire at 0.2, 0.3 and 0.4
			// seconds. A burstShots of 0 or less fires nothing.
			yield return new WaitForSeconds(i == 0 ? shootDelay : burstShotInterval);
			gun.Shoot(GetCurrentAngle());
		}
	}

	public override void AnimationStateChanged(AnimState oldState, AnimState newState)
	{
		base.AnimationStateChanged(oldState, newState);
		if (removeProjectileifInterrupted && newState.IsStopped())
		{
			gun.RemoveProjectiles(RemoveReasonEnum.Dependency);
		}
	}
}
