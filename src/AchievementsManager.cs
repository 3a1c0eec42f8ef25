/*
 * Records unlocked achievements in the save manager's Achievements set, mirrors them to Steam when
 * it is available, and queues an on-screen notice for each new unlock. Gameplay events enter
 * through the On... methods and are passed to four checker objects built in Initialize, each given
 * a reference to this manager. Initialize has to run before any unlock, query or event call,
 * because every cached reference and checker is set there. SyncAchievements reconciles the local
 * set with Steam for every enum value except Unknown. Icon and name lookups take a lock state and
 * return the locked or unlocked variant.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class AchievementsManager : BaseManager 
{
    /// <summary>
    /// Inspector entry pairing one achievement with its unlocked and locked sprites.
    /// GetAchievementIcon picks the sprite from the first matching entry.
    /// </summary>
    [Serializable]
    public class AchievementIcons
    {
        public AchievementEnum achievement;
        public Sprite icon;
        public Sprite lockedIcon;
    }

    /// <summary>
    /// Entries are scanned in array order. An achievement with no entry gets a null icon.
    /// </summary>
    [ArrayElementTitle("achievement")]
    public AchievementIcons[] achievementIcons;

    /// <summary>
    /// Both references are cached in Initialize and stay null until it runs.
    /// </summary>
    private SaveManager _saveManager;
    private CanvasManager _canvasManager;

    // Checkers
    private DamageAchievementsChecker _damageAchievementsChecker;
    /// <summary>
    /// Each checker is created once in Initialize and receives the gameplay events of its kind
    /// through the forwarding methods below.
    /// </summary>
    private DebuffAchievementsChecker _debuffAchievementsChecker;
    private VictoryAchievementsChecker _victoryAchievementsChecker;
    private UnlocksAchievementsChecker _unlocksAchievementsChecker;

    /// <summary>
    /// Five achievements per calsatia, so GetCalsatiaUnlockedAchievementCount returns 0 to 5. A
    /// CalsatiaType with no list here makes the Dictionary indexer throw KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<CalsatiaType, List<AchievementEnum>> CalsatiaAchievements = new Dictionary<CalsatiaType, List<AchievementEnum>>
    {
        {
            CalsatiaType.Medusa, new List<AchievementEnum>
            {
                AchievementEnum.Medusa_FinishGame,
                AchievementEnum.Medusa_DestroyBuildingFarAway,
                AchievementEnum.Medusa_DestroyByProjectedArrow,
                AchievementEnum.Medusa_DestroyByThrownPetrifiedEnemy,
                AchievementEnum.Medusa_JuggleDriller
            }
        },
        {
            CalsatiaType.Ogmios, new List<AchievementEnum>
            {
                AchievementEnum.Ogmios_FinishGame,
                AchievementEnum.Ogmios_DestroyCityWithPunches,
                AchievementEnum.Ogmios_CompleteStageMindControl,
                AchievementEnum.Ogmios_GrabFarAwayEnemy,
                AchievementEnum.Ogmios_PoisonEnemies
            }
        },
        {
            CalsatiaType.Isis, new List<AchievementEnum>
            {
                AchievementEnum.Isis_FinishGame,
                AchievementEnum.Isis_DestroyClockTowerWithSarcophagus,
                AchievementEnum.Isis_DestroyEnemyByFarAwayDrop,
                AchievementEnum.Isis_SetBuildingsOnFire,
                AchievementEnum.Isis_DestroyEnemyWithoutLooking
            }
        }
    };

    /// <summary>
    /// The manager references are cached before the checkers are constructed, so the checkers
    /// receive a manager whose references are already set.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        _saveManager = Managers.Save;
        _canvasManager = Managers.Canvas;
        
        _damageAchievementsChecker = new DamageAchievementsChecker(this);
        _debuffAchievementsChecker = new DebuffAchievementsChecker(this);
        _victoryAchievementsChecker = new VictoryAchievementsChecker(this);
        _unlocksAchievementsChecker = new UnlocksAchievementsChecker(this);
    }
    
    /// <summary>
    /// Synchronized takes a lock on this instance, so concurrent unlocks are handled one at a time.
    /// Of the methods here, only this one carries the attribute.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void OnAchievement(AchievementEnum achievement)
    {
        HashSet<AchievementEnum> achievements = _saveManager.Achievements;
        // A repeated unlock does nothing: no save write, no Steam call and no notice.
        if (achievements.Contains(achievement)) return;
        
        achievements.Add(achievement);
        // The save is written before Steam is contacted, so the local unlock is kept even when the
        // Steam call fails. That failure is only logged.
        _saveManager.WriteSaveGame();

        Log.Debug("Achievement unlocked: " + achievement);
        // When Steam is unavailable, the Steam step is skipped and the local unlock and the notice
        // still happen.
        if (Managers.Steam.IsAvailable())
        {
            if (!Managers.Steam.SetAchievement(achievement))
                Log.Warn("Failed to unlock Steam achievement: " + achievement);
        }

        ShowAchievementUnlocked(achievement);
    }

    /// <summary>
    /// The local entry is removed, and the save written, only if it was present. The Steam clear is
    /// attempted whenever Steam is available, even if the achievement was not set locally.
    /// </summary>
    public void ClearAchievement(AchievementEnum achievement)
    {
        HashSet<AchievementEnum> achievements = _saveManager.Achievements;
        if (achievements.Contains(achievement))
        {
            achievements.Remove(achievement);
            _saveManager.WriteSaveGame();
        }

        // The && short-circuits, so ClearAchievement is not called on Steam when it is
        // unavailable.
        if (Managers.Steam.IsAvailable() && !Managers.Steam.ClearAchievement(achievement))
            Log.Warn("Failed to clear Steam achievement: " + achievement);
    }

    public bool IsUnlocked(AchievementEnum achievement)
    {
        return _saveManager.Achievements.Contains(achievement);
    }

    /// <summary>
    /// Sync only ever adds. An achievement set on either side ends up set on both, and nothing is
    /// cleared. Entries added from Steam go into the in-memory set, and nothing here calls
    /// WriteSaveGame.
    /// </summary>
    public void SyncAchievements()
    {
        // Every enum value except Unknown is checked.
        foreach (AchievementEnum achievement in Enum.GetValues(typeof(AchievementEnum)))
        {
            if (achievement == AchievementEnum.Unknown) continue;
            SyncAchievement(achievement);
        }
    }

    private void SyncAchievement(AchievementEnum achievement)
    {
        // GetAchievement reports success through its return value and the Steam state through the
        // out parameter. When the read fails, the achievement is left untouched and an error is
        // logged.
        if (Managers.Steam.GetAchievement(achievement, out bool setOnSteam))
        {
            bool setLocally = IsUnlocked(achievement);
            // Steam set and local unset adds the entry locally, with no notice. Local set and
            // Steam unset pushes it to Steam. When both sides agree, nothing happens.
            if (setOnSteam && !setLocally)
            {
                _saveManager.Achievements.Add(achievement);
                Log.Debug("Achievement " + achievement + " is set on Steam but not on save game: updating save game.");
            }
            else if (setLocally && !setOnSteam)
            {
                if (Managers.Steam.SetAchievement(achievement))
                    Log.Debug("Achievement " + achievement + " is set on save game but not on Steam: unlocking on Steam.");
                else
                    Log.Err("Could not unlock achievement on Steam: " + achievement);
            }
        }
        else
            Log.Err("Could not retrieve achievement state: " + achievement);
    }

    /// <summary>
    /// Uses the achievement's current lock state to choose the sprite.
    /// </summary>
    public Sprite GetAchievementIcon(AchievementEnum achievement)
    {
        return GetAchievementIcon(achievement, IsUnlocked(achievement));
    }

    public Sprite GetAchievementIcon(AchievementEnum achievement, bool unlocked)
    {
        Sprite result = null;
        // The scan stops once a sprite is found. If a matching entry's chosen sprite is
        // unassigned, result stays null and a later entry for the same achievement can still
        // supply it.
        for (int i = 0; i < achievementIcons.Length && result == null; i++)
        {
            if (achievementIcons[i].achievement == achievement)
                result = unlocked ? 
                    achievementIcons[i].icon :
                    achievementIcons[i].lockedIcon;
        }

        return result;
    }

    public string GetAchievementName(AchievementEnum achievement)
    {
        return GetAchievementName(achievement, IsUnlocked(achievement));
    }

    public string GetAchievementName(AchievementEnum achievement, bool unlocked)
    {
        // Unlocked names come from AchievementStrings with Highlight applied. Locked achievements
        // all share the same masked placeholder, whatever the enum value.
        if (unlocked)
            return AchievementStrings.AchievementNames[achievement].Highlight();
        return "[disable]???[/disable]";
    }

    public string GetAchievementDescription(AchievementEnum achievement)
    {
        // The description is returned whether or not the achievement is unlocked.
        return AchievementStrings.AchievementDescriptions[achievement];
    }

    public void ShowAchievementUnlocked(AchievementEnum achievement)
    {
        // The achievement is queued first. A display coroutine is started only when none is
        // already showing, so a burst of unlocks does not start several display coroutines at
        // once.
        AchievementUnlockedDisplay display = _canvasManager.achievementUnlockedDisplay;
        display.EnqueueAchievement(achievement);
        if (!display.IsShowingAchievements())
            StartCoroutine(display.ShowAchievementsCoroutine());
    }

    public void OnSceneVictory()
    {
        _victoryAchievementsChecker.OnSceneVictory();
    }

    public void OnGameVictory()
    {
        _victoryAchievementsChecker.OnGameVictory();
    }

    public void OnThrownCollision(ActorEntity thrown, ActorEntity victim, DamageResult result, Vector2 thrownFrom)
    {
        _debuffAchievementsChecker.OnThrownCollision(thrown, victim, result, thrownFrom);
    }

    /// <summary>
    /// A single damage event is fanned out to three checkers, in this order.
    /// </summary>
    public void OnEntityDamaged(IEntity entity, DamageResult result)
    {
        _damageAchievementsChecker.OnEntityDamaged(entity, result);
        _victoryAchievementsChecker.OnDamageableDamaged(entity, result);
        _debuffAchievementsChecker.OnEntityDamaged(entity, result);
    }

    public void OnBulletParried(FactionEnum bulletFaction, FactionEnum parrierFaction)
    {
        _damageAchievementsChecker.OnBulletParried(bulletFaction, parrierFaction);
    }

    public void OnDebuffApplied(BaseDebuff debuff, ITarget target)
    {
        _debuffAchievementsChecker.OnDebuffApplied(debuff, target);
    }

    public void OnGrabbed(IDamageSource grabber, IDamageable grabbed)
    {
        _debuffAchievementsChecker.OnGrabbed(grabber, grabbed);
    }

    public void OnModuleUnlocked(ModuleEnum module)
    {
        // The unlocked module is not passed on, so the checker receives no detail of what was
        // unlocked. The same holds for the world and palette arguments below.
        _unlocksAchievementsChecker.OnModuleUnlocked();
    }

    public void OnShortcutUnlocked(int world)
    {
        _unlocksAchievementsChecker.OnShortcutUnlocked();
    }

    public void OnCalsatiaColorUnlocked(CalsatiaType calsatia, int palette)
    {
        _unlocksAchievementsChecker.OnCalsatiaColorUnlocked();
    }

    public void UnlockOneTimeAchievements()
    {
        _unlocksAchievementsChecker.UnlockOneTimeAchievements();
    }

    /// <summary>
    /// Counts the calsatia's listed achievements that are in the save set. Example: Medusa with
    /// FinishGame and JuggleDriller unlocked gives 2.
    /// </summary>
    public int GetCalsatiaUnlockedAchievementCount(CalsatiaType calsatia)
    {
        int unlocked = 0;
        foreach (AchievementEnum achievement in CalsatiaAchievements[calsatia])
        {
            if (_saveManager.Achievements.Contains(achievement))
                unlocked++;
        }

        return unlocked;
    }
}
