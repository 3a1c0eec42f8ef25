/*
 * Counts the world types produced by the simulation, both overall and per tier, and logs them with
 * percentages alongside a per-run list of each world's tier and type. ProcessRun writes a run
 * header before the base run, so that run's worlds are listed beneath it. ProcessWorld updates
 * both counters and appends the world to the list.
 */
using UnityEngine;
using System.Text;
using System;

/// <summary>
/// Runs a simulation of the game's world generation to see if the chance of each world type is being properly applied.
/// 
/// Make sure the simulations and actual game generation behave identically.
/// </summary>
public class WorldSequenceTest : BaseWorldSimulationTest
{
    private MyDictionary<WorldType, int> _worldTypeCount = new MyDictionary<WorldType, int>();
    private MyDictionary<WorldTierAndType, int> _worldTierTypeCount = new MyDictionary<WorldTierAndType, int>();
    private StringBuilder _detailedBreakdown = new StringBuilder();

    protected override void ProcessTest()
    {
        _detailedBreakdown.AppendLine("World Type Breakdown:");

        base.ProcessTest();

        Debug.Log(GetWorldCountRecord());
        Debug.Log(_detailedBreakdown);
    }

    protected override void ProcessRun(int nRun)
    {
        _detailedBreakdown.AppendLine(Separator);
        _detailedBreakdown.AppendLine("Run " + nRun);
        _detailedBreakdown.AppendLine(Separator);

        base.ProcessRun(nRun);
    }

    protected override void ProcessWorld(World world)
    {
        int worldCount;
        _worldTypeCount.TryGetValue(world.type, out worldCount);
        worldCount++;
        // TryGetValue leaves 0 for an unseen key, so the first world of a type stores 1.
        _worldTypeCount.AddOrSet(world.type, worldCount);

        worldCount = 0;
        WorldTierAndType tierAndType = new WorldTierAndType(world.tier, world.type);
        _worldTierTypeCount.TryGetValue(tierAndType, out worldCount);
        worldCount++;
        _worldTierTypeCount.AddOrSet(tierAndType, worldCount);

        _detailedBreakdown.AppendLine("World " + world.tier + " type " + world.type);
    }

    private string GetWorldCountRecord()
    {
        StringBuilder count = new StringBuilder();

        count.AppendLine("Total");
        count.AppendLine(Separator);

        foreach (WorldType type in Enum.GetValues(typeof(WorldType)))
        {
            int typeCount;
            _worldTypeCount.TryGetValue(type, out typeCount);
            // Types that never appeared are left out of the report.
            if (typeCount > 0)
            {
                // The denominator is runs × LastWorldTier, which treats each run as yielding one
                // world per tier: with 100 runs and 5 tiers, 120 worlds print as 24.0%.
                count.AppendLine(string.Format($"{type}: {typeCount} ({100f * typeCount / (runs * GameConstants.LastWorldTier):0.0}%)"));
            }
        }

        for (int i = 1; i <= GameConstants.LastWorldTier; i++)
        {
            count.AppendLine(Separator);
            count.AppendLine("World tier " + i);
            count.AppendLine(Separator);

            foreach (WorldType type in Enum.GetValues(typeof(WorldType)))
            {
                int typeCount;
                _worldTierTypeCount.TryGetValue(new WorldTierAndType(i, type), out typeCount);
                if (typeCount > 0)
                {
                    // Per tier the denominator is runs alone, so 40 of 100 runs prints 40.0%.
                    count.AppendLine(string.Format($"{type}: {typeCount} ({100f * typeCount / runs:0.0}%)"));
                }
            }
        }

        return count.ToString();
    }

    /// <summary>
    /// Simple class to use as an index key to get the count for a specific world type in a specific tier
    /// </summary>
    private class WorldTierAndType
    {
        public int tier;
        public WorldType worldType;

        public WorldTierAndType(int tier, WorldType worldType)
        {
            this.tier = tier;
            this.worldType = worldType;
        }

        /// <summary>
        /// Value equality on tier and type lets a freshly built key in GetWorldCountRecord find the
        /// entry stored by ProcessWorld; with reference equality every such lookup would miss and
        /// report 0.
        /// </summary>
        public override bool Equals(object obj)
        {
            WorldTierAndType other = obj as WorldTierAndType;
            return
                other != null &&
                this.tier == other.tier &&
                this.worldType == other.worldType;
        }

        public override int GetHashCode()
        {
            // Combines tier and then type, so keys that compare equal always hash the same, which
            // the dictionary needs alongside Equals.
            int hashCode = 324818684;
            hashCode = hashCode * -1521134295 + tier.GetHashCode();
            hashCode = hashCode * -1521134295 + worldType.GetHashCode();
            return hashCode;
        }
    }
}
