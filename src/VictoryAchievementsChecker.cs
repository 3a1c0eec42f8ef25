/// <summary>
/// Tracks conditions across a stage and grants achievements on stage and game victory. The Ogmios
/// flags start true only in action scenes where the achievement is still locked; the punch flag
/// also needs a City stage. Damage events during a started stage can only clear them.
/// OnSceneVictory then grants whatever is still true, provided an Ogmios player is present. The
/// ultimate flag is overwritten on each objective destruction, so the last objective destroyed
/// decides.
/// </summary>
public class VictoryAchievementsChecker : BaseAchievementsChecker
{
	GameFlowManager _gameFlowManager;

	bool _canEarnOgmiosMindControlAchievement = false;
	bool _canEarnOgmiosPunchOnlyAchievement = false;
	bool _lastObjectiveDestroyedByUltimate = false;

	public VictoryAchievementsChecker(AchievementsManager achievementsManager) : base(achievementsManager)
	{
		_gameFlowManager = Managers.GameFlow;
		if(Managers.Scene.IsActionScene())
		{
			_canEarnOgmiosMindControlAchievement = !IsUnlocked(AchievementEnum.Ogmios_CompleteStageMindControl);
			_canEarnOgmiosPunchOnlyAchievement = !IsUnlocked(AchievementEnum.Ogmios_DestroyCityWithPunches) &&
				Managers.ActionScene.GetStage().type == StageTypeEnum.City;
		}
	}

	public void OnDamageableDamaged(IDamageable damageable, DamageResult result)
	{
		// Only damage dealt during a started stage, by the player faction to the enemy faction,
		// can disqualify the Ogmios achievements.
		if(_gameFlowManager.HasStageStarted() && damageable.GetFaction() == FactionEnum.Enemies && result.source.GetFaction() == FactionEnum.Players)
		{
			//
			// Ogmios - Complete stage with mind control
			//
			if(_canEarnOgmiosMindControlAchievement)
			{
				var sourceRootEntity = result.source.GetRootEntity();
				// Any such hit whose root entity is a player means the player dealt damage
				// directly, not through a controlled enemy.
				if(sourceRootEntity != null && sourceRootEntity is PlayerEntity)
				{
					_canEarnOgmiosMindControlAchievement = false;
				}
			}
			//
			// Ogmios - Destroy a City stage only with punches
			//
			if(_canEarnOgmiosPunchOnlyAchievement && !HasProperty(result.source.GetGameObject(), AchievementPropertyEnum.Ogmios_Punch))
			{
				_canEarnOgmiosPunchOnlyAchievement = false;
			}
		}

		if(result.effect == DamageEffectEnum.Destroyed)
		{
			OnDamageableDestroyed(damageable, result);
		}
	}

	void OnDamageableDestroyed(IDamageable damageable, DamageResult result)
	{
		//
		// Finish stage by destroying objective with ultimate
		//
		if(!IsUnlocked(AchievementEnum.CompleteStageUsingUltimate) && damageable.IsObjective())
		{
			// Assigned on each objective destroyed, so an earlier ultimate kill is cancelled by a
			// later non-ultimate one.
			_lastObjectiveDestroyedByUltimate = HasProperty(result.source.GetGameObject(), AchievementPropertyEnum.Ultimate);
		}
	}

	public void OnSceneVictory()
	{
		if(_canEarnOgmiosMindControlAchievement && IsThereCalsatia(CalsatiaType.Ogmios))
		{
			OnAchievement(AchievementEnum.Ogmios_CompleteStageMindControl);
		}

		if(_canEarnOgmiosPunchOnlyAchievement && IsThereCalsatia(CalsatiaType.Ogmios))
		{
			OnAchievement(AchievementEnum.Ogmios_DestroyCityWithPunches);
		}

		if(_lastObjectiveDestroyedByUltimate)
		{
			OnAchievement(AchievementEnum.CompleteStageUsingUltimate);
		}
	}

	public void OnGameVictory()
	{
		foreach(var playerState in Managers.GameState.PlayerStates)
		{
			// Each active player earns the finish achievement for their own calsatia.
			if(playerState.IsActive(false))
			{
				var achievement = GetVictoryAchievement(playerState.calsatiaType);
				if(achievement != AchievementEnum.Unknown)
				{
					OnAchievement(achievement);
				}
			}
		}

		// Requires exactly one consumed credit and a run started at world tier 1.
		if(Managers.GameState.ConsumedCredits == 1 && Managers.GameState.WorldTierStarted == 1)
		{
			OnAchievement(AchievementEnum.OneCreditClear);
		}
	}

	AchievementEnum GetVictoryAchievement(CalsatiaType calsatia)
	{
		AchievementEnum achievement = AchievementEnum.Unknown;
		switch(calsatia)
		{
			case CalsatiaType.Medusa:
				achievement = AchievementEnum.Medusa_FinishGame;
				break;
			case CalsatiaType.Isis:
				achievement = AchievementEnum.Isis_FinishGame;
				break;
			case CalsatiaType.Ogmios:
				achievement = AchievementEnum.Ogmios_FinishGame;
				break;
		}
		return achievement;
	}
}
