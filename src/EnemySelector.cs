using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the enemies for each wave: mandatory enemies on even waves, then weighted random picks
/// until the enemy count cap is reached or no affordable weight remains.
/// </summary>
public class EnemySelector  {
    private const float EnemyReuseChance = 0.3f;

    private PoolManager _pool;
    private EnemySpawnManager _enemySpawnManager;
    private WeightSelector _weightedSelector = new WeightSelector();
    private List<EnemyEntity> _validEnemies;
    private float _difficultyMultiplier;
    private int _budget;
    private int _maxEnemies;
    private int _remainingPoints;
    private bool _elite;
    private HashSet<EnemyEntity> _mandatoryEnemies = new HashSet<EnemyEntity>();
    private List<EnemyEntity> _selectedEnemies = new List<EnemyEntity>();


    /// <summary>
    /// The mandatory list is filtered against the valid enemies here, so a mandatory enemy with no
    /// matching mobility type or elite flag is never forced into a wave.
    /// </summary>
    public EnemySelector(List<MobilityType> mobilityTypes, float difficultyMultiplier, bool elite, List<EnemyEntity> mandatoryEnemies = null) {
        _enemySpawnManager = Managers.EnemySpawn;
        _pool = Managers.Pool;
        _elite = elite;

        _difficultyMultiplier = difficultyMultiplier;
        _validEnemies = GetValidEnemies(mobilityTypes, elite);

        // validEnemies are ordered by value, so that all enemies affordable within budget can be islated easily.
        _validEnemies.Sort(new ValueComparer());

        for (int i = 0; i < _validEnemies.Count; i++) {
            // Weights are added in sorted order, so selector index i always refers to
            // _validEnemies[i].
            _weightedSelector.AddWeight(GetEnemyWeight(_validEnemies[i]));
        }

        _maxEnemies = _enemySpawnManager.GetEnemyCount(_difficultyMultiplier, _elite);
        _budget = _enemySpawnManager.GetEnemyBudget(_difficultyMultiplier, _elite);

        // Prevent from enemies ordered as mandatory if they don't have any spawn combination
        if (mandatoryEnemies != null) {
            for (int i = 0; i < _validEnemies.Count; i++) {
                if (mandatoryEnemies.Contains(_validEnemies[i])) {
                    _mandatoryEnemies.Add(_validEnemies[i]);
                }
            }
        }
    }

    /// <summary>
    /// Returns the same list instance on every call, so callers must copy it before the next wave
    /// is selected.
    /// </summary>
    public List<EnemyEntity> SelectWaveEnemies(int nWave) {

        _selectedEnemies.Clear();
        _weightedSelector.ResetWeights();
        _remainingPoints = _budget;

        // Params: wave, elite

        // Add one mandatory enemy (e.g. boss or hint enemy)
        if (nWave % 2 == 0 && _mandatoryEnemies != null) {
            SelectMandatoryEnemy(_elite);
        }

        // Add any random enemy
        if (_validEnemies.Count > 0) {
            SelectNonMandatoryEnemies();
        }

        return _selectedEnemies;
    }

    /// <summary>
    /// Example: an enemy with value 10, tiers 2..4, one variant and normal mobility gets weight 10
    /// * 1 * 1 * 1/(2+4-2) = 2.5.
    /// </summary>
    private float GetEnemyWeight(EnemyEntity enemy) {
        int minTier = enemy.GetMinWorldTier();
        int maxTier = enemy.GetMaxWorldTier();
        float mobilityWeight = 1.0f;

        // Slow enemies get a slightly higher weight
        if (enemy.moveType == MobilityType.SLOW) {
            mobilityWeight = 1.2f;
        } else if (enemy.moveType == MobilityType.FLYING || enemy.moveType == MobilityType.HOVERING) {
            // Flying enemies are more frequent at group tiers
            minTier = Mathf.Min(minTier, 5);
            maxTier = Mathf.Min(maxTier, 5);
            mobilityWeight = 3.0f;
        }

        float enemyValue = enemy.value;
        // The +2 keeps the divisor positive when min and max tier are equal, which gives 1/2.
        float tierWeight = 1.0f / (2 + maxTier - minTier);
        float variantWeight = 1.0f / _enemySpawnManager.GetVariantCount(enemy.entityEnum, enemy.isElite);

        return enemyValue * variantWeight * mobilityWeight * tierWeight;
    }

    public List<EnemyEntity> GetValidEnemies() {
        return _validEnemies;
    }

    private List<EnemyEntity> GetValidEnemies(List<MobilityType> mobilityTypes, bool elite) {
        List<EnemyEntity> validEnemies = new List<EnemyEntity>();

        for (int i = 0; i < mobilityTypes.Count; ++i) {
            _enemySpawnManager.AddValidEnemies(validEnemies, mobilityTypes[i], elite);
        }

        return validEnemies;
    }

    private void SelectMandatoryEnemy(bool elite) {
        bool found = false;

        // Select the most valuable mandatory enemy within the budget
        for (int i = 0; i < _validEnemies.Count && !found; i++) {
            EnemyEntity enemy = _validEnemies[i];

            if (IsMandatory(enemy) && CanAfford(enemy)) {
                // Mandatory picks do not lower reuse weights, so the same type can still appear
                // among the random picks.
                SelectEnemy(i, false);
                found = true;
            }
        }

        // If no mandatory enemy within budget, select the lowest-value mandatory enemy
        // EXCEPT during elite waves, as losing a mandatory enemy in elite areas is unfair and could even break progress!
        if (!elite && !found) {
            // Scanning backwards finds the cheapest mandatory enemy. It is added even if over
            // budget, which can push _remainingPoints negative and block every later random pick.
            for (int i = _validEnemies.Count - 1; i >= 0 && !found; i--) {
                EnemyEntity enemy = _validEnemies[i];

                if (IsMandatory(enemy)) {
                    SelectEnemy(i, false);
                    found = true;
                }
            }
        }
    }

    private void SelectNonMandatoryEnemies() {
        bool weightsExhausted = false;
        while (!weightsExhausted) {
            int index = _weightedSelector.GetRandomIndex();

            if (CanAfford(_validEnemies[index])) {
                SelectEnemy(index);
            } else {
                // The weight is zeroed only until the next ResetWeights, so the enemy is skipped
                // for the rest of this wave alone.
                _weightedSelector.MultiplyWeight(index, 0.0f);
            }

            // The loop ends because each iteration either adds an enemy or zeroes a weight.
            weightsExhausted = _selectedEnemies.Count >= _maxEnemies || _weightedSelector.GetWeightSum() <= 0;
        }
    }

    protected void SelectEnemy(int index, bool reduceReselection = true) {
        _selectedEnemies.Add(_validEnemies[index]);

        // Force preatachment for weird enemies that would include many attachments, like the Samson.
        _validEnemies[index].EnsurePreloaded(_pool);

        _remainingPoints -= _validEnemies[index].value;

        if (reduceReselection) {
            // When an enemy is selected, reduces its own weight and the weights of all
            // enemy types of the same class (that is, enemies with the same enum type)
            for (int i = 0; i < _validEnemies.Count; i++) {
                if (_validEnemies[index].entityEnum == _validEnemies[i].entityEnum) {
                    // The reduction is permanent, so each pick of a type cuts that type's weight
                    // to 30% for all later waves as well (0.3, then 0.09, and so on).
                    _weightedSelector.MultiplyWeight(i, EnemyReuseChance, true);
                }
            }
        }
    }

    private bool IsMandatory(EnemyEntity enemy) {
        return _mandatoryEnemies.Contains(enemy);
    }

    private bool CanAfford(EnemyEntity enemy) {
        return enemy.value <= _remainingPoints;
    }

    private class ValueComparer : Comparer<EnemyEntity> {
        public override int Compare(EnemyEntity a, EnemyEntity b) {
            // The arguments are b minus a, which sorts by descending value.
            return NumberExtensions.Sign(b.value - a.value);
        }
    }
}
