/*
 * Grants achievements tied to debuffs, grabs, throws and juggling. Burning and poison counts are
 * read from the debuff manager right after a debuff is applied. Grab and throw checks compare
 * positions at the moment of the event. Juggling a driller as Medusa starts a coroutine that
 * watches the enemy each physics step. _juggledEnemies stops a second coroutine from starting for
 * an enemy already being watched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DebuffAchievementsChecker : BaseAchievementsChecker
{
	const float Ogmios_SqrGrabDistance = 17f * 17f; // 17f for us, 289f for Vector2.sqrMagnitude as its unsquared
	const float Isis_DropEnemyHeight = 20f;
	const int Isis_SimultaneousBuildingsOnFire  = 7;
	const int Ogmios_SimultaneousPoisonedEnemies  = 4;
	const float Medusa_DrillerJuggleTime = 10f;

	/// <summary>
	/// Enemies that currently have a juggle coroutine running; each is removed when its coroutine
	/// ends.
	/// </summary>
	HashSet<IEntity> _juggledEnemies = new HashSet<IEntity>();

	public DebuffAchievementsChecker(AchievementsManager achievementsManager) : base(achievementsManager)
	{
	}

	public void OnEntityDamaged(IEntity entity, DamageResult result)
	{
		//
		// Medusa: Juggle driller
		//
		if(IsEnemyType(entity, EntityEnum.Driller, EntityEnum.DrillerRobot) && !IsUnlocked(AchievementEnum.Medusa_JuggleDriller))
		{
			var playerEntity = result.source.GetRootEntity() as PlayerEntity;
			if(playerEntity != null && playerEntity.GetCalsatiaType() == CalsatiaType.Medusa && !_juggledEnemies.Contains(entity))
			{
				StartCoroutine(JuggleCheckCoroutine((ActorEntity)entity, Medusa_DrillerJuggleTime, AchievementEnum.Medusa_JuggleDriller));
			}
		}
	}

	public void OnDebuffApplied(BaseDebuff debuff, ITarget target)
	{
		CheckIsisBurningBuildingsAchievement(debuff, target);
		CheckOgmiosPoisonedEnemiesAchievement(debuff, target);
	}

	public void CheckIsisBurningBuildingsAchievement(BaseDebuff debuff, ITarget target)
	{
		//
		// Isis: Set buildings on fire
		//
		if(!IsUnlocked(AchievementEnum.Isis_SetBuildingsOnFire) && debuff is BurningDebuff && target is WeakPoint)
		{
			var sourcePlayer = debuff.GetRootEntity() as PlayerEntity;
			// The count of burning buildings is read after the debuff is applied, so the seventh
			// burning building triggers it.
			if(sourcePlayer != null && sourcePlayer.GetCalsatiaType() == CalsatiaType.Isis &&
				Managers.Debuff.GetDebuffedBuildings(DebuffType.Burning).Count >= Isis_SimultaneousBuildingsOnFire)
			{
				OnAchievement(AchievementEnum.Isis_SetBuildingsOnFire);
			}
		}
	}

	public void CheckOgmiosPoisonedEnemiesAchievement(BaseDebuff debuff, ITarget target)
	{
		//
		// Ogmios: Poison enemies
		//
		if(!IsUnlocked(AchievementEnum.Ogmios_PoisonEnemies) && debuff is PoisonDebuff)
		{
			var sourcePlayer = debuff.GetRootEntity() as PlayerEntity;
			// Counts poisoned targets in the enemy faction; the fourth one triggers the
			// achievement.
			if(sourcePlayer != null && sourcePlayer.GetCalsatiaType() == CalsatiaType.Ogmios &&
				Managers.Debuff.CountDebuffedTargets(DebuffType.Poison, FactionEnum.Enemies) >= Ogmios_SimultaneousPoisonedEnemies)
			{
				OnAchievement(AchievementEnum.Ogmios_PoisonEnemies);
			}
		}
	}

	public void OnGrabbed(IDamageSource grabber, IDamageable grabbed)
	{
		IEntity grabberRootEntity = grabber.GetRootEntity();
		GameObject grabbedObject = grabbed.GetGameObject();
		if(grabberRootEntity != null && grabbedObject != null)
		{
			//
			// Ogmios: Grab a very far away enemy
			//
			float grabbedSqrDistance = (grabberRootEntity.GetPosition() - grabbedObject.GetPosition()).sqrMagnitude;
			// Squared distances avoid a square root: a grab at distance 18 gives 324, which
			// passes.
			if(grabbedSqrDistance > Ogmios_SqrGrabDistance)
			{
				var playerEntity = grabberRootEntity as PlayerEntity;
				if(playerEntity != null && playerEntity.GetCalsatiaType() == CalsatiaType.Ogmios)
				{
					OnAchievement(AchievementEnum.Ogmios_GrabFarAwayEnemy);
				}
			}
		}
	}

	public void OnThrownCollision(ActorEntity thrown, ActorEntity victim, DamageResult result, Vector2 thrownFrom)
	{
		if(result.effect == DamageEffectEnum.Destroyed)
		{
			// Here the direct source must itself be a PlayerEntity, not merely have one as its
			// root entity.
			var playerSource = result.source as PlayerEntity;
			if(playerSource != null)
			{
				//
				// Destroy helis with Robot Tank
				//
				if(IsEnemyType(thrown, EntityEnum.Tank, EntityEnum.TankRobot) && IsEnemyType(victim, EntityEnum.Helicopter, EntityEnum.HelicopterRobot))
				{
					OnAchievement(AchievementEnum.DestroyHeliWithTank);
				}

				switch(playerSource.GetCalsatiaType())
				{
					case CalsatiaType.Medusa:
						//
						// Medusa: Destroy with thrown petrified
						//
						if(thrown.IsState(PhysicalStateEnum.Petrified))
						{
							OnAchievement(AchievementEnum.Medusa_DestroyByThrownPetrifiedEnemy);
						}
						break;
					case CalsatiaType.Isis:
						//
						// Isis: Drop an enemy from great height to destroy another one
						//
						if(thrownFrom.y - thrown.GetPosition().y > Isis_DropEnemyHeight)
						{
							OnAchievement(AchievementEnum.Isis_DestroyEnemyByFarAwayDrop);
						}
						break;
				}
			}

		}
	}

	IEnumerator JuggleCheckCoroutine(ActorEntity entity, float juggleTime, AchievementEnum achievement)
	{
		_juggledEnemies.Add(entity);

		bool stop = false;
		float startTime = Time.time;
		var waitUpdate = new WaitForFixedUpdate();

		// The juggle time counts from startTime, which is taken before this 0.3 s wait. With 10 s,
		// the enemy must stay airborne, active and ungrabbed until 10 s after that first hit.
		yield return new WaitForSeconds(0.3f);
		while(!stop)
		{
			yield return waitUpdate;
			// Landing, deactivation or being grabbed ends the check without the achievement.
			if(!entity.IsActive() || entity.GetActiveForm().IsGrounded() || entity.IsState(PhysicalStateEnum.Grabbed))
			{
				stop = true;
			}
			else if(Time.time - startTime >= juggleTime)
			{
				OnAchievement(achievement);
				stop = true;
			}
		}

		// Clearing the entry lets a later hit start a fresh juggle check.
		_juggledEnemies.Remove(entity);
	}
}
