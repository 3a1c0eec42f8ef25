/// <summary>
/// Attack type options: ground, air, ground and air, or attached.
/// </summary>
public enum AttackTypeEnum{
    Ground, Air, GroundAndAir, Attached
}
