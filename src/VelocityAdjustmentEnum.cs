public enum VelocityAdjustmentEnum {
    None,
    Add,
    Replace,
    Replace_X,
    Replace_Y,
    Replace_Directional,
    /// <summary>
    /// The three Replace_Ongoing members are the ones IsOngoing accepts.
    /// </summary>
    Replace_Ongoing,
    Replace_Ongoing_X,
    Replace_Ongoing_Y,
    MultiplyByStrength
}
