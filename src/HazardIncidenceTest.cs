/*
 * Tallies how often each hazard shows up in simulated worlds and stages, then logs the counts with
 * percentages and a per-stage text breakdown. World hazards come from world.GetHazards, while
 * stage hazards are drawn anew from Managers.Hazard.SelectHazards for each stage's type and
 * terrain. A world or stage with no hazards records HazardEnum.None, so it still counts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public class HazardIncidenceTest : BaseWorldSimulationTest
{
    MyDictionary<HazardEnum, int> _hazardWorldCount = new MyDictionary<HazardEnum, int>();
    MyDictionary<HazardEnum, int> _hazardStageCount = new MyDictionary<HazardEnum, int>();
    private int _worldCount;
    private int _stageCount;
    StringBuilder _detailedBreakdown = new StringBuilder();

    protected override void ProcessTest()
    {
        _detailedBreakdown.AppendLine("Hazard Breakdown:");

        base.ProcessTest();

        // Logging waits until base.ProcessTest returns, so it reports everything the world and
        // stage overrides recorded. Percentages divide by the world or stage count, and because
        // one world or stage can record several hazards, they may add up to more than 100%.
        Debug.Log("Hazard Count (by World):\n---------------\n" + GetHazardRecord(_hazardWorldCount, _worldCount));
        Debug.Log("Hazard Count (by Stage):\n---------------\n" + GetHazardRecord(_hazardStageCount, _stageCount));
        Debug.Log(_detailedBreakdown);
    }

    protected override void ProcessWorld(World world)
    {
        _worldCount++;

        _detailedBreakdown.AppendLine();
        _detailedBreakdown.AppendLine(Separator);
        _detailedBreakdown.AppendLine("World " + world.tier);
        _detailedBreakdown.AppendLine(Separator);

        if (world.GetHazards().Count > 0)
        {
            foreach (World.HazardIncidence incidence in world.GetHazards())
            {
                RecordHazard(_hazardWorldCount, incidence.hazardType);
            }
        }
        else
        {
            RecordHazard(_hazardWorldCount, HazardEnum.None);
        }

        // The world header is written before base.ProcessWorld, so the stage lines for this world
        // appear under it.
        base.ProcessWorld(world);
    }

    protected override void ProcessStage(World world, int nStage, StageTypeEnum stageType, TerrainEnum terrain)
    {
        _stageCount++;

        _detailedBreakdown.Append("Stage " + nStage);

        _detailedBreakdown.Append(" (" + stageType.ToString() + ", " + terrain.ToString() + "): ");

        List<HazardEnum> stageHazards = Managers.Hazard.SelectHazards(stageType, terrain);

        if (stageHazards.Count > 0)
        {
            foreach (HazardEnum hazard in stageHazards)
            {
                _detailedBreakdown.Append(hazard.ToString() + " ");
                RecordHazard(_hazardStageCount, hazard);
            }
        }
        else
        {
            _detailedBreakdown.Append("No hazards");

            RecordHazard(_hazardStageCount, HazardEnum.None);
        }

        _detailedBreakdown.AppendLine();

    }

    private void RecordHazard(MyDictionary<HazardEnum, int> record, HazardEnum hazard)
    {
        int hazardCount;
        // On a missing key TryGetValue leaves hazardCount at 0, so the first record of a hazard
        // stores 1.
        record.TryGetValue(hazard, out hazardCount);
        record[hazard] = hazardCount + 1;
    }

    private string GetHazardRecord(MyDictionary<HazardEnum, int> record, int totalCount)
    {
        StringBuilder hazards = new StringBuilder();
        foreach (HazardEnum hazard in Enum.GetValues(typeof(HazardEnum)))
        {
            // A hazard that never occurred in any world or stage has no entry and counts 0.
            int hazardCount;
            record.TryGetValue(hazard, out hazardCount);
            hazards.Append(hazard.ToString() + ": ");
            // This is float division: 3 of 20 stages prints "3 (15.0%)".
            hazards.AppendLine(hazardCount.ToString() + string.Format(" ({0:0.0}%)", 100f * hazardCount / totalCount));
        }

        return hazards.ToString();
    }
}
