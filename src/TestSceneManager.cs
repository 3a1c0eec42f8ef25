/// <summary>
/// Stage scene manager whose debug default stage type is Spaceship.
/// </summary>
public class TestSceneManager : StageSceneManager
{
    public StageTypeEnum GetDebugDefaultStageType()
    {
        return StageTypeEnum.Spaceship;
    }
}
