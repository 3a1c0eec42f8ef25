using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Runs simulations to check the actual frequency of each enemy across a full game,
/// in order to verify that the enemy distribution meets expectations.
/// 
/// As the simulation target is to help with enemy distribution for the full game, every difficulty multiplier applied
/// to the base game (e.g. challenge mode) is ignored.
/// </summary>
public class EnemyCompositionTest : BaseWorldSimulationTest
{
    /// <summary>
    /// Maximum amount of runs to display in detailed breakdown from the simulation.
    /// This is useful to have as a precaution, since we can't be sure that the actual simulation implementation
    /// is exactly the same as used by the game, we only display the detailed breakdown for a smaller amount of runs,
    /// so we can check the first run manually
    /// </summary>
    public int displayedRuns = 5;
    /// <summary>
    /// Passed to EnemySelector as its difficulty multiplier; the run-level multipliers such as
    /// challenge mode are not applied here.
    /// </summary>
    public int difficultyMultiplier = 1;

    private EnemySpawnManager _enemySpawnManager;
    /// <summary>
    /// List to contain stringbuilders containing the detailed breakdown of stages for each run of the simulation
    /// </summary>
    private List<StringBuilder> _detailedBreakdowns = new List<StringBuilder>();
    /// <summary>
    /// Stringbuilder that contains the detailed breakdown of stages for the current simulation run
    /// </summary>
    private StringBuilder _currentBreakdown;

    /// <summary>
    /// Counts per enemy prefab, kept apart for normal and elite waves so each gets its own
    /// percentage breakdown.
    /// </summary>
    private MyDictionary<EnemyEntity, int> _normalTotals = new MyDictionary<EnemyEntity, int>();
    private MyDictionary<EnemyEntity, int> _eliteTotals = new MyDictionary<EnemyEntity, int>();

    protected override void Initialize()
    {
        base.Initialize();
        _enemySpawnManager = Managers.EnemySpawn;
    }

    protected override void ProcessTest()
    {
        // Totals must be seeded before the runs, because ProcessWave increments with the indexer
        // and would throw on an enemy with no entry.
        InitializeTotals();

        base.ProcessTest();

        LogResult();
    }

    /// <summary>
    /// Initializes the count for all enemies to zero, ensuring no enemies are missing from the stats.
    /// </summary>
    private void InitializeTotals()
    {
        foreach (EnemyEntity enemy in _enemySpawnManager.enemies)
        {
            // Each enemy goes into exactly one table, chosen by IsElite, so an enemy listed twice
            // in the spawn manager would throw on the duplicate Add.
            GetTotals(enemy.IsElite()).Add(enemy, 0);
        }
    }

    protected override void ProcessRun(int nRun)
    {
        // Runs are numbered from 1 here, so displayedRuns = 5 keeps runs 1 to 5; later runs leave
        // _currentBreakdown null and skip all breakdown text.
        if (nRun <= displayedRuns)
        {
            _currentBreakdown = new StringBuilder();
            _currentBreakdown.AppendLine($"Run {nRun}");
            _currentBreakdown.AppendLine(Separator);
            _detailedBreakdowns.Add(_currentBreakdown);
        }

        base.ProcessRun(nRun);
        // Cleared after the run so the next run's stages do not append to a breakdown that was
        // only meant for a displayed run.
        _currentBreakdown = null;
    }

    protected override void ProcessWorld(World world)
    {
        // Wave, count and budget values are recalculated per world tier before its stages are
        // processed, because ProcessStageEnemies reads enemyWaves and eliteWaves right after.
        _enemySpawnManager.enemyBudget.Recalculate(1, world.tier, -1);
        _enemySpawnManager.enemyCount.Recalculate(1, world.tier, -1);
        _enemySpawnManager.enemyWaves.Recalculate(1, world.tier, -1);
        _enemySpawnManager.eliteBudget.Recalculate(1, world.tier, -1);
        _enemySpawnManager.eliteCount.Recalculate(1, world.tier, -1);
        _enemySpawnManager.eliteWaves.Recalculate(1, world.tier, -1);

        base.ProcessWorld(world);

        if (_currentBreakdown != null)
        {
            _currentBreakdown.AppendLine();
        }
    }

    protected override void ProcessStage(World world, int nStage, StageTypeEnum stageType, TerrainEnum stageTerrain)
    {
        if (_currentBreakdown != null)
        {
            _currentBreakdown.AppendLine($"World {world.tier} ({world.type}), stage {nStage}/{stagesPerWorld}:");
        }

        // Normal waves are processed before elite waves, which also fixes their order in the
        // breakdown text.
        ProcessStageEnemies(stageTerrain, false);
        ProcessStageEnemies(stageTerrain, true);
    }

    private void ProcessStageEnemies(TerrainEnum stageTerrain, bool elite)
    {
        bool isWater = stageTerrain == TerrainEnum.Water;
        // Lava counts as neither land nor water, so only mobility types that fit neither flag are
        // offered there.
        bool isLand = stageTerrain != TerrainEnum.Water && stageTerrain != TerrainEnum.Lava;
        EnemySelector selector = new EnemySelector(_enemySpawnManager.GetMobilityTypes(isLand, isWater), difficultyMultiplier, elite);
        // The wave count value is cast down to an int, truncating any fraction.
        int waves = (int)(elite ? _enemySpawnManager.eliteWaves : _enemySpawnManager.enemyWaves);

        if (waves > 0)
        {
            for (int nWave = 0; nWave < waves; nWave++)
            {
                List<EnemyEntity> wave = selector.SelectWaveEnemies(nWave);

                // Empty waves are neither counted nor listed in the breakdown.
                if (wave.Count > 0)
                {
                    ProcessWave(nWave, wave, elite);
                }
            }
        }
    }

    private Dictionary<EnemyEntity, int> GetTotals(bool elite)
    {
        return (elite ? _eliteTotals : _normalTotals);
    }

    private void ProcessWave(int waveNumber, List<EnemyEntity> wave, bool elite)
    {
        Dictionary<EnemyEntity, int> totals = GetTotals(elite);

        for (int index = 0; index < wave.Count; index++)
        {
            // Throws if the selector returns an enemy that was not in the spawn manager's list
            // when totals were seeded.
            totals[wave[index]]++;
        }

        if (_currentBreakdown != null)
        {
            _currentBreakdown.Append(elite ? $"- Elite wave {waveNumber + 1}: " : $"- Wave {waveNumber + 1}: ");

            for (int index = 0; index < wave.Count; index++)
            {
                if (index > 0)
                {
                    _currentBreakdown.Append(", ");
                }

                _currentBreakdown.Append(GetName(wave[index]));
            }

            _currentBreakdown.AppendLine();
        }
    }

    private void LogResult()
    {
        LogEnemyValues();
        LogTotals(false);
        LogTotals(true);

        _detailedBreakdowns.ForEach(x => Debug.Log(x));
        // Only displayed runs get a breakdown; for example runs = 20 with displayedRuns = 5 logs
        // "Runs 6 to 20 omitted."
        if (_detailedBreakdowns.Count < runs)
        {
            Debug.Log($"Runs {_detailedBreakdowns.Count + 1} to {runs} omitted.");
        }
    }

    private void LogEnemyValues()
    {
        string enemyValues = string.Empty;
        // Start minimum is a large sentinel; if no enemy has a positive value it is logged
        // unchanged and the maximum stays 0.
        float minValue = 536870912f;
        float maxValue = 0;

        foreach (EnemyEntity enemy in _enemySpawnManager.enemies)
        {
            // Computed even for value 0, giving Infinity or NaN in the listing; those enemies are
            // excluded from the min and max below.
            float health = (float)enemy.GetMaxHealth() / (float)enemy.value;

            enemyValues += $"[{enemy.name}] Value = {enemy.value}, Health = {enemy.GetMaxHealth()}, Health / Value = {health}\n";
            if (enemy.value > 0)
            {
                minValue = Mathf.Min(minValue, health);
                maxValue = Mathf.Max(maxValue, health);
            }
        }

        Debug.Log(
            $"Min Health Per Value: {minValue}\n" + "---------------\n" +
            $"Max Health Per Value: {maxValue}\n" + "---------------\n" +
            $"Enemy Values\n---------------\n{enemyValues}");
    }

    private void LogTotals(bool elite)
    {
        int total = 0;
        Dictionary<EnemyEntity, int> totals = GetTotals(elite);
        MyDictionary<EntityEnum, int> totalsEnum = new MyDictionary<EntityEnum, int>();
        foreach (EnemyEntity entity in totals.Keys)
        {
            total += totals[entity];
            // Several prefabs can share one entityEnum, so their counts are merged into one line
            // in the "Enum Totals" breakdown.
            if (!totalsEnum.ContainsKey(entity.entityEnum))
            {
                totalsEnum.Add(entity.entityEnum, 0);
            }
            totalsEnum[entity.entityEnum] += totals[entity];
        }

        LogBreakdown("Entity Totals", elite, totals, total);
        LogBreakdown("Enum Totals", elite, totalsEnum, total);
    }

    private void LogBreakdown<T>(string title, bool elite, Dictionary<T, int> breakdown, int totalEnemyCount)
    {
        int namePadding = 0;
        foreach (T element in breakdown.Keys)
        {
            namePadding = Mathf.Max(namePadding, GetName(element).Length);
        }

        List<string> lines = new List<string>();
        foreach (T element in breakdown.Keys)
        {
            // Count is right-aligned to 10 characters so the alphabetical sort below orders lines
            // by count width, then text. A total of zero makes the percentages NaN.
            lines.Add($"{GetName(breakdown[element]).PadLeft(10)} {GetName(element).PadRight(namePadding + 5)}\t{string.Format("{0:0.0}%", breakdown[element] * 100f / totalEnemyCount).PadLeft(8)}\n");
        }
        // Lines are sorted as plain strings, not by count or percentage.
        lines.Sort();

        string report = $"{title}{(elite ? " (Elite)" : "")}\n{Separator}\n";
        foreach (string line in lines)
        {
            report += line;
        }

        Debug.Log(report);
    }

    private string GetName<T>(T element)
    {
        string name;
        // Prefabs are named by their object name; enum keys and counts fall back to ToString.
        MonoBehaviour monoBehaviour = element as MonoBehaviour;
        if (monoBehaviour != null)
        {
            name = monoBehaviour.name;
        }
        else
        {
            name = element.ToString();
        }

        return name;
    }
}
