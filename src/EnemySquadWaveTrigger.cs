using System.Linq;

/// <summary>
/// Used to trigger the spawn of squad waves based on relative number of waves for each spawner.
/// </summary>
public class EnemySquadWaveTrigger : SafeBehaviour {
    EnemySquadSpawner[] _spawners;
    
    /////////////////////////////////////////////////// Methods ///////////////////////////////////////////////////
    
    protected override void Initialize() {
        // Only squad spawners on this same GameObject are driven.
        _spawners = GetComponents<EnemySquadSpawner>();
        Managers.Event.onStageStart += OnStageStart;
        Managers.Event.onEnemyDestroyed += OnEnemyDestroyed;
    }
    
    void OnStageStart() {
        SpawnWave();
    }

    void OnEnemyDestroyed(EnemyEntity enemy) {
        // A new wave is released only once no objectives remain on the stage.
        if (!Managers.Objective.AnyObjectivesOnStage()) {
            SpawnWave();
        }
    }

    /// <summary>
    /// Each spawner fires with probability remaining/max: with 4 and 2 remaining, the first always
    /// fires and the second half the time. The one with the most waves always fires.
    /// </summary>
    void SpawnWave() {
        // trigger spawning based on largest number of remaining waves
        int maxWaves = _spawners.Max((EnemySquadSpawner x) => x.GetRemainingWaves());
        if (maxWaves > 0) {
            for (int i = 0; i < _spawners.Length; i++) {
                float normalizedWaves = (float)_spawners[i].GetRemainingWaves() / maxWaves;
                if (UnityEngine.Random.value < normalizedWaves) {
                    _spawners[i].SpawnWave();
                }
            }
        }
    }
}
