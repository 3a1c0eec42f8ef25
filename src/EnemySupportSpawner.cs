using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Spawner of elite waves for the planetary resistance event. Timing based on the health of all objectives.
/// </summary>
public class EnemySupportSpawner : EnemyWaveSpawner {

    Queue<float> _spawnThresholds = new Queue<float>();
    GameState _gameState;
    
    protected override void Initialize() {
        base.Initialize();
        _gameState = Managers.GameState;
        _enemySpawnManager = Managers.EnemySpawn;
        
        Managers.Event.onObjectiveProgress += OnObjectiveProgress;
    }

    public override void Spawn() {
        base.Spawn();

        // calculate spawn thresholds
        int nWaves = GetRemainingWaves();
        for (int i = 0; i < nWaves; i++) {
            _spawnThresholds.Enqueue(
                _enemySpawnManager.GetWaveSpawnThreshold(
                    elite, i, nWaves, _gameState.WorldTierReached
                )
            );
        }
    }

    // make sure no more enemy waves spawn while previous is spawning
    [MethodImpl(MethodImplOptions.Synchronized)]
    void OnObjectiveProgress(float objectiveHealthRatio) {
        // Only one wave is released per progress event, even if health dropped past several
        // thresholds.
        if (GetRemainingWaves() > 0 && objectiveHealthRatio <= _spawnThresholds.Peek()) {
            Log.Debug(string.Format(
                "Objectives' health ({0}%) at or below {1}% threshold: spawning {2}enemy wave.",
                objectiveHealthRatio * 100,
                _spawnThresholds.Peek() * 100,
                elite ? "elite " : ""
            ));

            SpawnWave();
            _spawnThresholds.Dequeue();
        }
    }
}
