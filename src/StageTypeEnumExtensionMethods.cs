/// <summary>
/// What kind of stage each stage type is, on the map and in action.
/// </summary>
public static class StageTypeEnumExtensionMethods
{
    /// <summary>
    /// Stages held by the enemy, which the players attack. Bonus stages, the spaceship and the credits
    /// are not.
    /// </summary>
    public static bool IsEnemy(this StageTypeEnum stageType)
    {
        switch (stageType)
        {
            case StageTypeEnum.City:
            case StageTypeEnum.ShieldGenerator:
            case StageTypeEnum.TruckConvoy:
            case StageTypeEnum.TankSquad:
            case StageTypeEnum.BomberSquad:
            case StageTypeEnum.Supertank:
            case StageTypeEnum.Battleship:
            case StageTypeEnum.KnightRobotPrototypeBoss:
            case StageTypeEnum.KnightRobotBoss:
                return true;
            default:
                return false;
        }
    }

    public static bool IsSquad(this StageTypeEnum stageType)
    {
        return stageType == StageTypeEnum.TankSquad || stageType == StageTypeEnum.BomberSquad;
    }

    public static bool IsConvoy(this StageTypeEnum stageType)
    {
        return stageType == StageTypeEnum.TruckConvoy;
    }

    /// <summary>
    /// Fixed installations (cities, including shield generators). Moving stages may pass over them,
    /// but nothing is spawned on them.
    /// </summary>
    public static bool IsFacility(this StageTypeEnum stageType)
    {
        return stageType == StageTypeEnum.City || stageType == StageTypeEnum.ShieldGenerator;
    }

    /// <summary>
    /// Where city-patrolling stages head for.
    /// </summary>
    public static bool IsPatrolTarget(this StageTypeEnum stageType)
    {
        return stageType.IsFacility();
    }

    /// <summary>
    /// Moving enemy forces start their stage as soon as they meet the players; other stages are
    /// entered on purpose.
    /// </summary>
    public static bool IsAutomaticEntry(this StageTypeEnum stageType)
    {
        switch (stageType)
        {
            case StageTypeEnum.TruckConvoy:
            case StageTypeEnum.TankSquad:
            case StageTypeEnum.BomberSquad:
            case StageTypeEnum.Supertank:
            case StageTypeEnum.Battleship:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Stages won by destroying several targets (all buildings, all trucks, the whole squad), for
    /// which the objectives tutorial is shown.
    /// </summary>
    public static bool HasMultipleObjectives(this StageTypeEnum stageType)
    {
        return stageType == StageTypeEnum.City || stageType.IsConvoy() || stageType.IsSquad();
    }

    /// <summary>
    /// Stages with structures to climb, for which the climbing tutorial is shown.
    /// </summary>
    public static bool HasClimbableElements(this StageTypeEnum stageType)
    {
        switch (stageType)
        {
            case StageTypeEnum.City:
            case StageTypeEnum.ShieldGenerator:
            case StageTypeEnum.Supertank:
            case StageTypeEnum.Battleship:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// The music of the stage, which is also the map music after it arrives as a reinforcement.
    /// </summary>
    public static MusicType GetMusicUsage(this StageTypeEnum stageType)
    {
        switch (stageType)
        {
            case StageTypeEnum.City:
            case StageTypeEnum.ShieldGenerator:
                return MusicType.City;
            case StageTypeEnum.TruckConvoy:
            case StageTypeEnum.TankSquad:
            case StageTypeEnum.BomberSquad:
                return MusicType.Squad;
            case StageTypeEnum.Supertank:
                return MusicType.MiniBoss;
            case StageTypeEnum.Battleship:
                return MusicType.Battleship;
            case StageTypeEnum.KnightRobotPrototypeBoss:
                return MusicType.MidGameBoss;
            case StageTypeEnum.KnightRobotBoss:
                return MusicType.FinalBoss;
            case StageTypeEnum.ActiveModule:
            case StageTypeEnum.PassiveModule:
            case StageTypeEnum.HeartInstall:
            case StageTypeEnum.Spaceship:
            case StageTypeEnum.ExitSpaceship:
                return MusicType.Spaceship;
            case StageTypeEnum.Credits:
            case StageTypeEnum.CreditsFromMap:
            case StageTypeEnum.CreditsFromCodex:
                return MusicType.Credits;
            default:
                return MusicType.Undefined;
        }
    }
}
