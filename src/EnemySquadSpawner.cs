using System.Collections.Generic;

/// <summary>
/// Spawner of of elite enemy waves that are part of a squad for the Planetary Resistance event. Creates all the waves at beginning.
/// </summary>
public class EnemySquadSpawner : EnemyWaveSpawner {
    List<EnemyEntity> _mandatoryEnemies = new List<EnemyEntity>();

    /////////////////////////////////////////////////// Methods ///////////////////////////////////////////////////
    
    protected override void Initialize() {
        // Without the trigger no wave is ever released, so the missing component is only reported.
        if (GetComponent<EnemySquadWaveTrigger>(false) == null) {
            Log.Err(
                "Missing EnemySquadWaveTrigger component in EnemySquadSpawner '" + name +
                "': the latter will never spawn enemies."
            );
        }

        // Mandatory enemies are filled before base.Initialize, since waves may be built from them.
        _mandatoryEnemies.Clear();
        SquadStageInfo squadStageInfo = Managers.ActionScene.GetStage() as SquadStageInfo;
        if (squadStageInfo != null) {
            _mandatoryEnemies.AddRange(squadStageInfo.mandatoryEnemyPrefabs);
        }
        
        base.Initialize();
    }

    protected override List<EnemyEntity> GetMandatoryEnemies() {
        return _mandatoryEnemies;
    }

    protected override bool IsObjective() {
        return true;
    }
}
