/*
 * Logs the spawn threshold of each wave for the normal spawner on worlds 1 and 3 and for the elite
 * spawner on world 6, using the enemy spawn manager's wave settings.
 */
using UnityEngine;

/// <summary>
/// Used during debugging in order to visually the actual wave spawn percentages for elite and normal enemy budgets.
/// </summary>
public class WaveSpawnTest : SafeBehaviour
{
    private EnemySpawnManager _enemySpawnManager;

    protected override void Initialize()
    {
        base.Initialize();
        _enemySpawnManager = Managers.EnemySpawn;
    }

    void Start()
    {
        Log.Debug(SimulateWaves(Managers.EnemySpawn.enemyWaves, false, 1));
        Log.Debug(SimulateWaves(Managers.EnemySpawn.enemyWaves, false, 3));
        Log.Debug(SimulateWaves(Managers.EnemySpawn.eliteWaves, true, 6));
    }

    private string SimulateWaves(DiffRandomInt randomInt, bool isElite, int worldNumber)
    {
        string report = $"Simulating {(isElite ? "elite" : "normal")} spawner on world {worldNumber}:\n"; ;
        // Tries every wave total from floor(easy), but at least 1, up to ceil(hard): easy 1.5 and
        // hard 3.2 give totals 1 to 4.
        for (int totalWaves = Mathf.Max(1, Mathf.FloorToInt(randomInt.easy)); totalWaves <= Mathf.CeilToInt(randomInt.hard); totalWaves++)
        {
            report += $"\nTotal waves: {totalWaves}.\n";

            for (int currentWave = 0; currentWave < totalWaves; currentWave++)
            {
                float threshold = _enemySpawnManager.GetWaveSpawnThreshold(isElite, currentWave, totalWaves, worldNumber);
                // The threshold is printed times 100, so 0.25 shows as 25%.
                report += $" - Wave {currentWave + 1} at threshold {threshold * 100}% \n";
            }
        }

        return report;
    }
}
