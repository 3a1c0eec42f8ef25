public enum ThrusterStateEnum {
    /// <summary>
    /// Off is the only state with thruster power 0.
    /// </summary>
    Off,
    Jump,
    SuperJump,
    Hover,
    WaterHover,
    Dash
}
