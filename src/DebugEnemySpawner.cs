/*
 * Spawns a set number of copies of one enemy prefab at a fixed interval, and can respawn enemies
 * that are removed for living too long. Initialize resolves the prefab once, either from the
 * direct reference or by searching the spawn manager's regular, large and convoy lists for a
 * matching entity type and elite flag, and then preloads it in the pool. Spawn starts a coroutine
 * that calls SpawnEnemy repeatedly. Each call creates an enemy through the spawn manager, copies
 * the extra components onto it once per pooled instance, and places it with the distributor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy spawner for testing. Spawns a given enemy from the planetary invasion scene n times, at a fixed interval.
/// </summary>
public class DebugEnemySpawner : BaseEnemySpawner {
    ///////////////////////////////////////////// Unity inspector values ////////////////////////////////////////////

    [Header("Spawn by Enum")]
    public EntityEnum enemy;
    /// <summary>
    /// Only used by the enum search, where a candidate must match both the entity type and this
    /// flag.
    /// </summary>
    public bool elite;
    
    [Header("Spawn by Prefab")]
    public EnemyEntity enemyPrefab;
    
    [Header("Spawn Parameters")]
    public int spawnAmount = 10;
    public bool isObjective;
    public bool isBoss;
    public bool facingRight = true;
    public float initialSpawnDelay;
    public float spawnInterval;

    public GameObject[] addedComponents;

    [Header("Respawn Parameters")]
    public int respawns;
    public float respawnDelay;

    /////////////////////////////////////////////////// Fields ///////////////////////////////////////////////////
    
    EnemyEntity _resolvedEnemyPrefab;
    /// <summary>
    /// Enemies come from a pool, so Create can return an instance that was used before; this list
    /// stops CopyComponentsFrom from running twice on the same object.
    /// </summary>
    List<EnemyEntity> _enemiesWithAlreadyAddedComponents = new List<EnemyEntity>();
    /// <summary>
    /// Respawn budget shared by every enemy this spawner creates, copied from respawns in
    /// Initialize and spent only in OnEnemyRemoved.
    /// </summary>
    int _remainingRespawns;

    /////////////////////////////////////////////////// Methods ///////////////////////////////////////////////////
    
    protected override void Initialize() {
        base.Initialize();

        // The direct prefab reference takes priority; the enum search runs only when no prefab is
        // set and enemy is not Unknown, otherwise the resolved prefab stays null.
        _resolvedEnemyPrefab = enemyPrefab;
        if (_resolvedEnemyPrefab == null && enemy != EntityEnum.Unknown) {
            _resolvedEnemyPrefab = GetEnemyPrefab();
        }

        _remainingRespawns = respawns;

        Managers.Pool.EnsurePreloaded(_resolvedEnemyPrefab);
    }

    public override void Spawn() {
        base.Spawn();

        StartCoroutine(SpawnCoroutine(_resolvedEnemyPrefab));
    }

    IEnumerator SpawnCoroutine(EnemyEntity prefab) {
        // With a null prefab the coroutine ends at once and nothing spawns.
        if (prefab != null) {
            yield return new WaitForSeconds(initialSpawnDelay);

            WaitForSeconds wait = new WaitForSeconds(spawnInterval);
            for (int i = 0; i < spawnAmount; i++) {
                SpawnEnemy();
                // With an interval of zero or less, every enemy is created in the same frame; for
                // example, spawnAmount 10 and interval 0 gives ten enemies immediately after the
                // initial delay.
                if (spawnInterval > 0f) {
                    yield return wait;
                }
            }
        }
    }

    void SpawnEnemy() {
        EnemyEntity newEnemy = _enemySpawnManager.Create(
            _resolvedEnemyPrefab, isObjective, isBoss
        );
        if (!_enemiesWithAlreadyAddedComponents.Contains(newEnemy)) {
            AddComponents(newEnemy);
            _enemiesWithAlreadyAddedComponents.Add(newEnemy);
        }
        // A false result means the distributor could not place the enemy, so it is removed with
        // CannotPlace instead of being set up; the removal handler is attached only when respawns
        // is above zero.
        if (newEnemy.Spawn(_distributor)) {
            newEnemy.SetFacingRight(facingRight, true);
            if (respawns > 0){
                newEnemy.onRemove += OnEnemyRemoved;
            }
        } else {
            newEnemy.Remove(RemoveReasonEnum.CannotPlace);
        }
    }

    void OnEnemyRemoved(ActorEntity entity, RemoveReasonEnum reason) {
        // Detaching first keeps a pooled instance from carrying this handler into a later use.
        entity.onRemove -= OnEnemyRemoved;
        // Only AliveTooLong removals respawn; with respawns 2, at most two respawns happen across
        // all enemies, and each respawned enemy subscribes again in SpawnEnemy.
        if (_remainingRespawns > 0 && reason == RemoveReasonEnum.AliveTooLong) {
            _remainingRespawns--;
            StartCoroutine(TimeUtils.DoAfterSeconds(SpawnEnemy, respawnDelay, false));
        }
    }

    void AddComponents(EnemyEntity enemy) {
        for (int i = 0; i < addedComponents.Length; i++) {
            enemy.gameObject.CopyComponentsFrom(addedComponents[i]);
        }
    }
    
    /// <summary>
    /// Lists are searched in the order regular, large, convoy, and the first match wins.
    /// </summary>
    EnemyEntity GetEnemyPrefab() {
        EnemyEntity result = FindEnemyPrefab(_enemySpawnManager.enemies);
        if (result == null) {
            result = FindEnemyPrefab(_enemySpawnManager.largeEnemies);
        }
        if (result == null) {
            result = FindEnemyPrefab(_enemySpawnManager.convoyEnemies);
        }
        return result;
    }

    EnemyEntity FindEnemyPrefab(EnemyEntity[] enemies) {
        EnemyEntity result = null;
        // The result == null condition ends the loop at the first match.
        for (int i = 0; i < enemies.Length && result == null; i++) {
            if (
                enemies[i].entityEnum == enemy &&
                enemies[i].isElite == elite
            ) {
                result = enemies[i];
            }
        }
        return result;
    }
}
