/*
 * Generator entry that places a random stage from one category. Placement itself comes from the
 * base generator, and an error naming the category is logged when it fails.
 */
using UnityEngine;

[System.Serializable]
public class MapStageCategoryGenerator : BaseMapStageGenerator
{
    public StageCategoryEnum category;

    public override StageInfo GetStage (StageInfoManager stageInfoManager)
    {
        StageInfo stage = null;
        // Up to 20 random draws are tried; if every draw returns null, null is returned.
        for (int i = 0; i < 20 && stage == null; i++)
        {
            stage = stageInfoManager.GetRandomStage(category);
        }
        return stage;
    }

    protected override bool PlaceStage (MapGeneratorSceneManager mapGenerator, MapState mapState, StageInfoManager stageInfoManager)
    {
        bool result = base.PlaceStage(mapGenerator, mapState, stageInfoManager);
        if (!result)
        {
            Log.Err("Could not place stage of category " + category + " in the map.");
        }
        return result;
    }
}
