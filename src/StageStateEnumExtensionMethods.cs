public static class StageStateEnumExtensionMethods
{
    /// <summary>
    /// Same rule as MapStage.IsActiveState: only exploding and destroyed stages are gone.
    /// </summary>
    public static bool IsAlive(this StageStateEnum state)
    {
        return state != StageStateEnum.Exploding && state != StageStateEnum.Destroyed;
    }
}
