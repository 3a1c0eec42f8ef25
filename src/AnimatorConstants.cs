/// <summary>
/// Holds the string keys passed to the Animator by name. Only State_Idle and State_StandUp carry a
/// State_ prefix marking them as state names; the others carry no such marker, so whether each is a
/// state or a parameter is settled where it is used. Each value must match the controller's name
/// exactly, spaces and capitals included, because Animator lookups by string are case-sensitive.
/// </summary>
public static class AnimatorConstants{
    public const string State_Idle = "Idle";
    public const string State_StandUp = "Stand Up";
    public const string Move = "Move";
    public const string Flip = "Flip";
    public const string XSpeed = "X Speed";
    public const string XSpeedRatio = "X Speed Ratio";
    public const string YSpeed = "Y Speed";
    public const string Grounded = "Grounded";
    public const string Clung = "Clung";
    public const string Lock = "Lock";
    public const string Death = "Death";
    public const string Crouch = "Crouch";
    public const string MoveAngle = "Move Angle";
    public const string Hurt = "Hurt";
    public const string PowerOn = "Power On";
    //Actions
    public const string Shapeshift = "Shapeshift";
    /// <summary>
    /// The four Ultimate names share a prefix but are separate strings, and each must exist under
    /// its exact name on any controller that uses it.
    /// </summary>
    public const string UltimateCharge = "Ultimate Charge";
    public const string UltimateDeploy = "Ultimate Deploy";
    public const string UltimateAttack = "Ultimate Attack";
    public const string UltimateRetract = "Ultimate Retract";
    public const string Charge = "Charge";
    public const string Shoot = "Shoot";
    public const string Cooldown = "Cooldown";
    public const string Returning = "Returning";
    public const string Angle = "Angle";
    public const string Landed = "Landed";

    public const string Open = "Open";
    public const string Full = "Full";
    public const string Reset = "Reset";
    public const string Random = "Random";
    public const string CalsatiaDeploy = "Calsatia Deploy";
    public const string Power = "Power";
    public const string Deployed = "Deployed";
    public const string Spawn = "Spawn";
    public const string Despawn = "Despawn";
    public const string DestroyShield = "Destroy Shield";
    public const string Disabled = "Disabled";
    public const string Reverse = "Reverse";
    public const string MagneticFlow = "Magnetic Flow";
    public const string Entrance = "Entrance";
    public const string End = "End";
}
