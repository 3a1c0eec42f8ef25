public static class VelocityAdjustmentEnumExtensions
{
    /// <summary>
    /// Ongoing adjustments are applied again on every physics step while the attack lasts.
    /// </summary>
    public static bool IsOngoing(this VelocityAdjustmentEnum adjustment)
    {
        return adjustment == VelocityAdjustmentEnum.Replace_Ongoing
            || adjustment == VelocityAdjustmentEnum.Replace_Ongoing_X
            || adjustment == VelocityAdjustmentEnum.Replace_Ongoing_Y;
    }
}
