/*
 * Serves as the base for achievement checks that share one AchievementsManager. Subclasses query
 * game state through these helpers, and they report or test unlocks and run coroutines through the
 * manager passed to the constructor. The helpers read the global player-state list and
 * GetComponent data rather than holding state of their own.
 */
using System.Collections;
using UnityEngine;

public abstract class BaseAchievementsChecker {
    private AchievementsManager _achievementsManager;

    public BaseAchievementsChecker(AchievementsManager achievementsManager) {
        _achievementsManager = achievementsManager;
    }

    /// <summary>
    /// True when any player state of this calsatia type is active, checked without hit points; the
    /// loop stops at the first match.
    /// </summary>
    protected bool IsThereCalsatia(CalsatiaType calsatia) {
        bool found = false;
        var playerStates = Managers.GameState.PlayerStates;
        for (int i = 0; i < playerStates.Count && !found; i++) {
            found = playerStates[i].calsatiaType == calsatia && playerStates[i].IsActive(useHp: false);
        }

        return found;
    }

    protected bool IsEnemyType(IEntity enemy, EntityEnum type1, EntityEnum type2) {
        EntityEnum type = enemy.GetEntityType();
        return type == type1 || type == type2;
    }

    /// <summary>
    /// Returns false for a null object or for one without an AchievementProperties component.
    /// </summary>
    protected bool HasProperty(GameObject gameObject, AchievementPropertyEnum property) {
        bool hasProperty = false;
        if(gameObject != null) {
            AchievementProperties properties = gameObject.GetComponent<AchievementProperties>();
            if(properties != null) {
                hasProperty = properties.HasProperty(property);
            }
        }
        return hasProperty;
    }

    protected void OnAchievement(AchievementEnum achievement) {
        _achievementsManager.OnAchievement(achievement);
    }

    protected bool IsUnlocked(AchievementEnum achievement) {
        return _achievementsManager.IsUnlocked(achievement);
    }

    /// <summary>
    /// Coroutines run on the manager, since this class derives from no component and cannot start
    /// them itself.
    /// </summary>
    protected Coroutine StartCoroutine(IEnumerator coroutine) {
        return _achievementsManager.StartCoroutine(coroutine);
    }
}
