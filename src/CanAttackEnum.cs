/// <summary>
/// Either attacking is enabled, or the single reason it is disabled.
/// </summary>
public enum CanAttackEnum {
    Enabled,
    Disabled_StageIntro,
    Disabled_TimeStopped,
    Disabled_Offscreen,
    Disabled_NoTarget,
    Disabled_NotReady,
    Disabled_ObjectDisabled,
    Disabled_Dead
}
