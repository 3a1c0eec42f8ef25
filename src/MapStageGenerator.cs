/*
 * Generator entry for one fixed stage type. It looks up that type's info, uses the base
 * generator's placement, and logs an error naming the type when placement fails.
 */
using UnityEngine;

[System.Serializable]
public class MapStageGenerator : BaseMapStageGenerator
{
    public StageTypeEnum stage;

    public override StageInfo GetStage (StageInfoManager stageInfoManager)
    {
        return stageInfoManager.GetStage(stage);
    }

    protected override bool PlaceStage (MapGeneratorSceneManager mapGenerator, MapState mapState, StageInfoManager stageInfoManager)
    {
        bool result = base.PlaceStage(mapGenerator, mapState, stageInfoManager);
        if (!result)
        {
            Log.Err("Could not place stage of type " + stage + " in the map.");
        }
        return result;
    }
}
