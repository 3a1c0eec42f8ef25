/*
 * Grants achievements tied to damage, parries and destruction. It receives events from its owner
 * and keeps counters and timestamps between them. When an Isis player is created, a
 * PlayerSeenEnemies tracker is added for it. A single coroutine refreshes all trackers every 0.1
 * s, so later kills can be tested against what that player had seen. Each destroyed entity passes
 * through several independent checks, and any number of them may grant an achievement for the same
 * kill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageAchievementsChecker : BaseAchievementsChecker
{
	const int ParriedBulletsNeeded = 5;
	const float Isis_SeenEnemiesUpdateInterval = 0.1f;
	const float Medusa_DestroyBuildingDistance = 25;
	const float DestroyDifferentFormsTimeLimit = 1f;

	/// <summary>
	/// Counts over the checker's whole lifetime and is never reset. Once it reaches 5, every later
	/// player parry of a non-player bullet calls OnAchievement again.
	/// </summary>
	int _parriedBullets  = 0;
	List<PlayerSeenEnemies> _seenEnemies = new List<PlayerSeenEnemies>();
	Coroutine _updateSeenEnemiesCoroutine;
	/// <summary>
	/// Last kill time per player form; a time is written only when the kill did not already match
	/// another form.
	/// </summary>
	Dictionary<PlayerForm, float> _lastEnemyKillTimes = new Dictionary<PlayerForm, float>();

	public DamageAchievementsChecker(AchievementsManager achievementsManager) : base(achievementsManager)
	{
		Managers.Event.onPlayerCreated += OnPlayerCreated;
	}

	void OnPlayerCreated(BasePlayer player, SpawnCauseEnum origin)
	{
		if(!IsUnlocked(AchievementEnum.Isis_DestroyEnemyWithoutLooking) && player.GetState().calsatiaType == CalsatiaType.Isis)
		{
			var actionPlayer = player as ActionPlayer;
			if(actionPlayer != null)
			{
				StartMonitoringSeenEnemies(actionPlayer);
			}
		}
	}

	void StartMonitoringSeenEnemies(ActionPlayer actionPlayer)
	{
		_seenEnemies.Add(new PlayerSeenEnemies(actionPlayer.GetEntity()));
		// A null check makes all trackers share one coroutine, started by the first Isis player.
		if(_updateSeenEnemiesCoroutine == null)
		{
			_updateSeenEnemiesCoroutine = StartCoroutine(UpdateSeenEnemiesCoroutine());
		}
	}

	public void OnBulletParried(FactionEnum bulletFaction, FactionEnum parrierFaction)
	{
		if(bulletFaction != FactionEnum.Players && parrierFaction == FactionEnum.Players)
		{
			_parriedBullets++;
			if(_parriedBullets >= ParriedBulletsNeeded)
			{
				OnAchievement(AchievementEnum.ParryBullets);
			}
		}
	}

	public void OnEntityDamaged(IEntity entity, DamageResult result)
	{
		if(result.effect == DamageEffectEnum.Destroyed)
		{
			OnEntityDestroyed(entity, result);
		}
	}

	void OnEntityDestroyed(IEntity entity, DamageResult result)
	{
		//
		// Destroyed from different forms in quick succession
		//
		if(!IsUnlocked(AchievementEnum.DestroyEnemiesFromDifferentForms) && entity is ActorEntity)
		{
			var playerEntity = result.source.GetRootEntity() as PlayerEntity;
			if(playerEntity != null)
			{
				var playerForm = playerEntity.GetActiveForm() as PlayerForm;
				if(playerForm != null && !playerForm.IsSpecialForm())
				{
					bool foundSimilarKill = false;
					foreach(var otherForm in _lastEnemyKillTimes.Keys)
					{
						// Example: form A of an entity kills at 10.0 and form B of the same entity
						// kills at 10.6. Since 10.0 > 10.6 - 1 = 9.6, the achievement is granted.
						if(otherForm != playerForm && otherForm.GetEntity() == playerForm.GetEntity() &&
						   _lastEnemyKillTimes[otherForm] > Time.time - DestroyDifferentFormsTimeLimit)
						{
							OnAchievement(AchievementEnum.DestroyEnemiesFromDifferentForms);
							foundSimilarKill = true;
							break;
						}
					}
					if(!foundSimilarKill)
					{
						// Only kills by non-special player forms are timed here.
						_lastEnemyKillTimes[playerForm] = Time.time;
					}
				}
			}
		}

		//
		// Destroyed enemies
		//
		var enemyAchievement = GetEnemyDestroyedAchievement(entity.GetEntityType());
		if(enemyAchievement != AchievementEnum.Unknown)
		{
			OnAchievement(enemyAchievement);
		}

		//
		// Destroyed by source
		//
		var sourceAchievement = GetDestroyedByAchievement(result.source);
		// The source is resolved to its root damage source, so lightning-storm hazards and supply
		// capsules count even through intermediate sources.
		if(sourceAchievement != AchievementEnum.Unknown)
		{
			OnAchievement(sourceAchievement);
		}

		//
		// FighterRobot destroyed with hammer rockets
		//
		if(entity.GetEntityType() == EntityEnum.FighterRobot && HasProperty(result.source.GetGameObject(), AchievementPropertyEnum.Module_HammerRockets))
		{
			OnAchievement(AchievementEnum.DestroyFighterRobotWithHammerRockets);
		}

		//
		// Buildings destroyed
		//
		var building = entity as Building;
		if(building != null)
		{
			OnBuildingDestroyed(building, result);
		}

		//
		// Enemies destroyed
		//
		var enemy = entity as EnemyEntity;
		if(enemy != null)
		{
			OnEnemyDestroyed(enemy, result);
		}
	}

	void OnBuildingDestroyed(Building building, DamageResult result)
	{
		var origin = result.source.GetRootEntity() as PlayerEntity;
		//
		// Medusa: Destroy buildings from a distance
		//
		if(origin != null && origin.IsActive())
		{
			switch(origin.GetCalsatiaType())
			{
				case CalsatiaType.Medusa:
					// Only the horizontal gap counts: a player at x 0 and a building at x 30
					// qualify, since 30 > 25.
					if(Mathf.Abs(origin.GetPosition().x - building.GetPosition().x) > Medusa_DestroyBuildingDistance)
					{
						OnAchievement(AchievementEnum.Medusa_DestroyBuildingFarAway);
					}
					break;
				case CalsatiaType.Isis:
					// The attacking player must be Isis, the building must carry the clock-tower
					// property, and the damage source must carry the sarcophagus property.
					if(!IsUnlocked(AchievementEnum.Isis_DestroyClockTowerWithSarcophagus) &&
						HasProperty(building.gameObject, AchievementPropertyEnum.Building_ClockTower) &&
						HasProperty(result.source.GetGameObject(), AchievementPropertyEnum.Isis_Sarcophagus))
					{
						OnAchievement(AchievementEnum.Isis_DestroyClockTowerWithSarcophagus);
					}
					break;
			}
		}
	}

	void OnEnemyDestroyed(EnemyEntity enemy, DamageResult result)
	{
		//
		// DestroyPreventingTransformation
		//
		if(enemy.GetFormsCount() > 1 && !enemy.HasShapeshifted())
		{
			OnAchievement(AchievementEnum.DestroyPreventingTransformation);
		}

		//
		// Isis_DestroyEnemyWithoutLooking
		//
		if(!IsUnlocked(AchievementEnum.Isis_DestroyEnemyWithoutLooking))
		{
			var origin = result.source.GetRootEntity() as PlayerEntity;
			if(origin != null && HasProperty(result.source.GetGameObject(), AchievementPropertyEnum.Isis_Ankh))
			{
				//
				// Check if the player saw the enemy
				//
				for(int i = 0; i < _seenEnemies.Count; i++)
				{
					// The kill counts as unseen when the tracker for the attacking player never
					// recorded this enemy. Every tracker is checked, not just the first match.
					if(_seenEnemies[i].player == origin && !_seenEnemies[i].HasSeen(enemy))
					{
						OnAchievement(AchievementEnum.Isis_DestroyEnemyWithoutLooking);
					}
				}
			}
		}
	}

	AchievementEnum GetEnemyDestroyedAchievement(EntityEnum entity)
	{
		AchievementEnum achievement = AchievementEnum.Unknown;
		switch(entity)
		{
			case EntityEnum.Battleship:
				achievement = AchievementEnum.DestroyBattleship;
				break;
			case EntityEnum.ShieldGenerator:
				achievement = AchievementEnum.DestroyShieldGenerator;
				break;
			case EntityEnum.Supertank:
				achievement = AchievementEnum.DestroySuperTank;
				break;
			case EntityEnum.KnightRobotPrototype:
				achievement = AchievementEnum.DestroyKnightRobotPrototype;
				break;
			case EntityEnum.KnightRobot:
				achievement = AchievementEnum.DestroyKnightRobot;
				break;
		}
		return achievement;
	}

	AchievementEnum GetDestroyedByAchievement(IDamageSource source)
	{
		var rootSource = source.GetRootDamageSource();
		AchievementEnum achievement = AchievementEnum.Unknown;
		var hazard = rootSource as BaseHazard;
		if(hazard != null)
		{
			if(hazard.GetHazardType() == HazardEnum.LightningStorm)
			{
				achievement = AchievementEnum.DestroyByStormLightning;
			}
		}
		else if(rootSource is ActionDeliveryCapsule)
		{
			achievement = AchievementEnum.DestroyBySupplyCapsule;
		}
		return achievement;
	}

	IEnumerator UpdateSeenEnemiesCoroutine()
	{
		var wait = new WaitForSeconds(Isis_SeenEnemiesUpdateInterval);

		// Runs for as long as the coroutine is kept alive; enemies are fetched fresh on each pass.
		while(true)
		{
			var enemies = Managers.Enemy.GetEnemies();
			for(int i = 0; i < _seenEnemies.Count; i++)
			{
				_seenEnemies[i].Update(enemies);
			}
			yield return wait;
		}
	}
}
