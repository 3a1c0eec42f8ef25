/*
 * Builds all of its enemy waves up front and then releases them one at a time. Spawn creates an
 * EnemySelector from the spawn manager's mobility types, the difficulty multiplier, the elite flag
 * and the mandatory enemies supplied by a subclass. It then queues eliteWaves or enemyWaves waves,
 * each a shuffled list of pooled and registered enemies. SpawnWave, called from outside, dequeues
 * the next wave and spawns its enemies one by one in a coroutine spaced by timeBetweenEnemies.
 * SpawnRandomEnemy uses the same selector for single extra enemies, so Spawn must run before it or
 * SpawnWave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawner of enemy waves for the Planetary Invasion mode.
/// </summary>
public class EnemyWaveSpawner : BaseEnemySpawner {
    // make Enemy Wave Spawners count different from other spawners
    const string RandomTag = "Random Enemy";

    /////////////////////////////////////////////////// Unity inspector values ///////////////////////////////////////////////////
    
    public float difficultyMultiplier = 1f;
    public bool elite;

    /////////////////////////////////////////////////// Fields ///////////////////////////////////////////////////
    
    EnemySpawnManager _spawnManager;
    EnemySelector _selector;
    Queue<EnemyWave> _enemyWaves = new Queue<EnemyWave>();

    /// <summary>
    /// Counts waves already released and is used only in the log; the number of remaining waves
    /// comes from the queue size.
    /// </summary>
    int _currentWave;
    int _totalWaves;

    /////////////////////////////////////////////////// Methods ///////////////////////////////////////////////////
    
    public override void Spawn() {
        base.Spawn();

        // create all waves at beginning
        List<MobilityType> mobilityTypes = _enemySpawnManager.GetMobilityTypes();
        _selector = new EnemySelector(
            mobilityTypes, difficultyMultiplier, elite, GetMandatoryEnemies()
        );
        _spawnManager = Managers.EnemySpawn;
        _currentWave = 0;
        // The wave count is read from the spawn manager, not from the inspector.
        _totalWaves = elite ? _spawnManager.eliteWaves : _spawnManager.enemyWaves;
        for (int i = 0; i < _totalWaves; i++) {
            _enemyWaves.Enqueue(CreateWave(i));
        }
    }

    EnemyWave CreateWave(int nWave) {
        EnemyWave wave = new EnemyWave();
        List<EnemyEntity> enemies = _selector.SelectWaveEnemies(nWave);
        // Shuffling keeps the spawn order within a wave from following the selector's output
        // order.
        enemies.Shuffle();
        for (int i = 0; i < enemies.Count; i++) {
            EnemyEntity enemy = CreateEnemy(enemies[i]);
            wave.enemies.Add(enemy);
        }
        return wave;
    }

    // mandatory enemies should be available at creation before Start() is called, so it shouldn't be read from a serialized field
    protected virtual List<EnemyEntity> GetMandatoryEnemies() {
        return null;
    }

    protected virtual bool IsObjective() {
        return false;
    }

    public EnemyEntity CreateEnemy(EnemyEntity enemy) {
        return CreateEnemy(enemy, IsObjective());
    }

    public EnemyEntity CreateEnemy(EnemyEntity enemyPrefab, bool isObjective) {
        // Enemies are popped and registered here, when the wave is built, long before SpawnEnemy
        // places them.
        EnemyEntity newEnemy = _pool.PopFromPool<EnemyEntity>(enemyPrefab, transform, false, true);
        newEnemy.Register(isObjective, false);
        return newEnemy;
    }

    /// <summary>
    /// Includes current wave, if not spawned yet.
    /// </summary>
    public int GetRemainingWaves() {
        return _enemyWaves.Count;
    }

    public void SpawnWave() {
        // The distributor is reset once per wave, not once per enemy.
        _distributor.ResetDistributor();
        // Dequeue on an empty queue throws InvalidOperationException, so a wave must remain when
        // this is called.
        StartCoroutine(SpawnWaveCoroutine(_enemyWaves.Dequeue().enemies));
        _currentWave++;
        Log.Debug(string.Format(
            "Spawning {0} wave {1} of {2}.",
            elite ? "elite enemy" : "enemy", _currentWave, _totalWaves
        ));
    }

    public IEnumerator SpawnWaveCoroutine(List<EnemyEntity> enemies) {
        for (int i = 0; i < enemies.Count; i++) {
            SpawnEnemy(enemies[i]);
            // The delay also follows the last enemy, which only lengthens the coroutine.
            yield return new WaitForSeconds(
                _enemySpawnManager.timeBetweenEnemies
            );
        }
    }

    void SpawnEnemy(EnemyEntity enemy) {
        if (!enemy.Spawn(_distributor)) {
            enemy.Remove(RemoveReasonEnum.CannotPlace);
        }
    }

    public EnemyEntity SpawnRandomEnemy(bool isObjective) {
        List<EnemyEntity> validEnemies = _selector.GetValidEnemies();
        EnemyEntity result = null;
        // Returns null without creating anything when the selector has no valid enemies.
        if (validEnemies.Count > 0) {
            EnemyEntity randomEnemy = RandomUtils.RandomElementNoRepeat(RandomTag, validEnemies);
            result = CreateEnemy(randomEnemy, isObjective);
            SpawnEnemy(result);
        }
        return result;
    }

    /////////////////////////////////////////////////// Subclasses ///////////////////////////////////////////////////

    public class EnemyWave {
        public List<EnemyEntity> enemies = new List<EnemyEntity>();
    }
}
