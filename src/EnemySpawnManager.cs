/*
 * Holds difficulty-scaled tuning for enemy waves and the catalogues of enemy prefabs, and creates
 * enemy instances from the object pool. The budget and count getters recalculate a
 * difficulty-dependent value before converting it to int. The catalogue queries filter the prefab
 * arrays by entity type, elite flag, mobility or world tier. Create pops an instance from
 * PoolManager and registers it; SpawnFromPrefab and SpawnSoldier then place that instance, and
 * SpawnFromPrefab removes it again if placement fails. GetWaveSpawnThreshold gives each wave a
 * threshold interpolated from a start value down to an end value.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawnManager : BaseManager
{
    [Tooltip("Number of normal enemy waves.")]
    public DiffRandomInt enemyWaves = 3;

    [Tooltip("Number of elite enemy waves.")]
    public DiffRandomInt eliteWaves = 1;

    [Tooltip("Time between enemies within a wave.")]
    public float timeBetweenEnemies;

    [Header("Enemy wave threshold factors")]
    [Tooltip("Factor to multiply wave thresholds. Should be < 1 so that the last wave spawns close to the stage's end.")]
    public float supportWaveThresholdFactor = 0.7f;

    [Tooltip("Factor to multiply wave thresholds on the first world, so that the player has time to move around and damage the objective.")]
    public float firstWorldSupportWaveThresholdFactor = 0.9f;

    [Tooltip("Factor to multiply elite wave thresholds. Should be < 1 so that elites don't spawn at the same time as normal enemies.")]
    public float eliteWaveThresholdFactor = 0.8f;

    [Header("Enemy presence")]
    [Tooltip("Budget per wave of normal enemies, depending on stage type and difficulty.")]
    public DiffInt enemyBudget;

    [Tooltip("Maximum amount of normal enemies per wave, depending on stage type and difficulty.")]
    public DiffRandomInt enemyCount;

    [Header("Elite enemy presence")]
    [Tooltip("Budget per wave of elite enemies, depending on stage type and difficulty.")]
    public DiffInt eliteBudget;

    [Tooltip("Maximum amount of elite enemies per wave, depending on stage type and difficulty.")]
    public DiffRandomInt eliteCount;

    [Header("Enemy entities")]
    public EnemyEntity[] enemies;
    public EnemyEntity[] largeEnemies;
    public EnemyEntity[] convoyEnemies;

    [Header("Soldiers")]
    public DiffFloat pilotEjectChance;
    public EnemyEntity soldierPrefab;

    private PoolManager _pool;


    protected override void Initialize()
    {
        base.Initialize();
        _pool = Managers.Pool;
    }

    public int GetEnemyBudget(float difficultyFactor, bool elite)
    {
        DiffInt budget = elite ? eliteBudget : enemyBudget;
        // Recalculate runs before the implicit conversion to int, so the result follows the
        // difficultyFactor passed in.
        budget.Recalculate(difficultyFactor);
        return budget;
    }

    public int GetEnemyCount(float difficultyFactor, bool elite)
    {
        DiffRandomInt count = elite ? eliteCount : enemyCount;
        count.Recalculate(difficultyFactor);
        return count;
    }

    /// <summary>
    /// Counts only entries in enemies, not largeEnemies or convoyEnemies, that match both the
    /// entity type and the elite flag.
    /// </summary>
    public int GetVariantCount(EntityEnum enemy, bool elite)
    {
        var result = 0;
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i].entityEnum == enemy && enemies[i].isElite == elite)
                result++;
        }
        return result;
    }

    /// <summary>
    /// Appends to the caller's list without clearing it, so repeated calls can add the same prefab
    /// more than once.
    /// </summary>
    public void AddValidEnemies(List<EnemyEntity> enemyList, MobilityType mobility, bool elite)
    {
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i].moveType == mobility && enemies[i].isElite == elite && enemies[i].CanSpawnInWorldTier())
                enemyList.Add(enemies[i]);
        }
    }

    public EnemyEntity GetConvoyEnemy(EntityEnum enemy)
    {
        EnemyEntity result = null;
        for (int i = 0; i < convoyEnemies.Length && result == null; i++)
        {
            if (convoyEnemies[i].entityEnum == enemy)
                result = convoyEnemies[i];
        }
        return result;
    }

    public EnemyEntity SpawnFromPrefab(EnemyEntity enemyPrefab, IDistributor distributor, bool isObjective, bool isBoss)
    {
        EnemyEntity enemy = Create(enemyPrefab, isObjective, isBoss);
        // The distributor decides placement. On failure the instance is removed with CannotPlace
        // and null is returned, so callers must handle null.
        if (!enemy.Spawn(distributor))
        {
            // If it can't be spawned, destroy it.
            enemy.Remove(RemoveReasonEnum.CannotPlace);
            enemy = null;
        }
        return enemy;
    }

    public EnemyEntity SpawnSoldier(Vector2 position)
    {
        // Soldiers are never objectives or bosses. The position is set before Spawn, and the spawn
        // cause marks the soldier as created by another enemy.
        EnemyEntity soldier = Create(soldierPrefab, false, false);
        soldier.SetPosition(position);
        soldier.Spawn(SpawnCauseEnum.Enemy_SpawnedByAnotherEnemy);
        return soldier;
    }

    public EnemyEntity Create(EnemyEntity enemyPrefab, bool isObjective, bool isBoss = false)
    {
        EnemyEntity enemy = _pool.PopFromPool<EnemyEntity>(enemyPrefab, null, false);

        // If we're in the editor, reset the parent of the enemy to the scene's hierarchy root.
        if (Application.isEditor)
            enemy.transform.SetParent(null, true);

        // Every created instance is registered, including ones that SpawnFromPrefab later removes.
        enemy.Register(isObjective, isBoss);

        return enemy;
    }

    public List<MobilityType> GetMobilityTypes()
    {
        bool ground = Managers.SceneComponents.HasGround();
        bool water = Managers.Fluid.HasWater();
        return GetMobilityTypes(ground, water);
    }

    /// <summary>
    /// The three air-capable types are always included; Ground needs ground, and both water types
    /// need water. For example, water without ground gives Jet, Hover, AirAndUnderwater, Underwater
    /// and WaterSurface.
    /// </summary>
    public List<MobilityType> GetMobilityTypes(bool hasGround, bool hasWater)
    {
        var result = new List<MobilityType>();
        result.Add(MobilityType.Jet);
        result.Add(MobilityType.Hover);
        result.Add(MobilityType.AirAndUnderwater);
        if (hasGround)
            result.Add(MobilityType.Ground);
        if (hasWater)
        {
            result.Add(MobilityType.Underwater);
            result.Add(MobilityType.WaterSurface);
        }
        return result;
    }

    /// <summary>
    /// Worked example for a normal wave with totalWaves 3, world 2 and factor 0.7: the start is 1
    /// and the end is 1/3 × 0.7 ≈ 0.233. Wave 0 gives 1, wave 1 gives about 0.617, and wave 2 gives
    /// about 0.233. On world 1 the start becomes 0.9, and elite waves scale both ends by 0.8.
    /// </summary>
    public float GetWaveSpawnThreshold(bool isElite, int nWave, int totalWaves, int worldNumber)
    {
        float threshold = 1;
        float endThreshold = 1f / totalWaves;
        endThreshold *= supportWaveThresholdFactor;
        if (worldNumber <= 1)
            threshold *= firstWorldSupportWaveThresholdFactor;
        if (isElite)
        {
            threshold *= eliteWaveThresholdFactor;
            endThreshold *= eliteWaveThresholdFactor;
        }
        float factor = nWave;
        // With a single wave, nWave is used unscaled; Mathf.Lerp clamps the factor to the range 0
        // to 1.
        if (totalWaves > 1)
            factor /= totalWaves - 1f;
        return Mathf.Lerp(threshold, endThreshold, factor);
    }
}
