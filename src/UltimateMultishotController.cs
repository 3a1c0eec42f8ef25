/*
 * In the attack phase, fires the gun once at each of up to maxTargets valid targets for this
 * entity's faction. If there are too few and spawning is allowed, it spawns random enemies from
 * the first non-elite wave spawner to make up the count. Shots at existing and spawned enemies get
 * different debuffs, and homing bullets are locked onto their target.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class UltimateMultishotController : UltimateController
{
	public PlayerGun gun;
	public int maxTargets;
	public bool spawnEnemiesIfNeeded;
	public bool ignoreNonAttachableTargets;
	[Tooltip("Debuff applied on pre-existing enemies targeted by this attack.")]
	public BaseDebuff debuffOnExisting;
	[Tooltip("Debuff applied on enemies summoned by this attack.")]
	public BaseDebuff debuffOnSpawned;
	public TargetTypeEnum targetType = TargetTypeEnum.Actor;

	TargetManager _targetManager;
    EnemyWaveSpawner _enemySpawner;

	protected override void Initialize()
	{
		base.Initialize();
		_targetManager = Managers.Target;
		EnemyWaveSpawner[] enemySpawners = FindObjectsOfType<EnemyWaveSpawner>();
		// Only the first non-elite spawner found is kept; if there is none, no enemies are
		// spawned.
		_enemySpawner = enemySpawners.FirstOrDefault(x => !x.elite);
	}

	protected override void UltimateAttack()
	{
		base.UltimateAttack();

		List<ITarget> targets = _targetManager.GetTargets(_entity.GetFaction(), targetType);
		int targetsFound = 0;
		// Targets that fail CanTarget do not count. For example, with maxTargets 3 and two valid
		// targets, the spawn loop below adds one enemy.
		for (int i = 0; i < targets.Count && targetsFound < maxTargets; i++)
		{
			if (CanTarget(targets[i]))
			{
				ShootTarget(targets[i], false);
				targetsFound++;
			}
		}
		if (spawnEnemiesIfNeeded && _enemySpawner != null)
		{
			for (; targetsFound < maxTargets; targetsFound++)
			{
				ShootTarget(_enemySpawner.SpawnRandomEnemy(false), true);
			}
		}
	}

	bool CanTarget(ITarget target)
	{
		bool canTarget = target.IsTargetable(true);
		if (ignoreNonAttachableTargets)
		{
			canTarget = canTarget && (target.GetAttachableType() == AttachableEnum.Actor);
		}
		return canTarget;
	}

	void ShootTarget(ITarget target, bool wasSpawned)
	{
		// The angle runs from this transform to the target's center and is mirrored when the gun
		// is flipped by a negative x scale. The int cast then drops the fraction.
		float angle = (target.GetCenter() - (Vector2)transform.position).VectorToAngle360();
        if (gun.transform.lossyScale.x < 0)
        {
            angle = angle.MirrorAngle();
        }
		BaseProjectile projectile = gun.Shoot((int)angle, false, true);
		if (projectile != null)
		{
			projectile.AddDebuff(wasSpawned ? debuffOnSpawned : debuffOnExisting);
			if (projectile is HomingBullet)
			{
				((HomingBullet)projectile).SetTarget(target);
			}
		}
	}
}
