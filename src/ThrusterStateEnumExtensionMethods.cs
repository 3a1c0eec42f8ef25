using UnityEngine;

public static class ThrusterStateEnumExtensionMethods
{
    /// <summary>
    /// The thruster fire animator's "Power" value: 0 is off, hovering is the weakest flame and a
    /// super jump the strongest.
    /// </summary>
    public static int GetThrusterPower(this ThrusterStateEnum state)
    {
        int power = 0;
        switch (state)
        {
            case ThrusterStateEnum.Hover:
            case ThrusterStateEnum.WaterHover:
                power = 1;
                break;
            case ThrusterStateEnum.Jump:
            case ThrusterStateEnum.Dash:
                power = 2;
                break;
            case ThrusterStateEnum.SuperJump:
                power = 3;
                break;
            default:
                break;
        }
        return power;
    }
}
