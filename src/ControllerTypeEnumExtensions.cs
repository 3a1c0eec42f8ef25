/*
 * Detects a single Switch Joy-Con, either the left or the right one, as opposed to any other
 * controller type.
 */
using UnityEngine;

public static class ControllerTypeEnumExtensions
{
    public static bool IsSingleJoyCon(this ControllerTypeEnum controllerType)
    {
        return controllerType == ControllerTypeEnum.Switch_LeftJoyCon
            || controllerType == ControllerTypeEnum.Switch_RightJoyCon;
    }
}
