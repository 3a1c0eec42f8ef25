/*
 * Button table for the Switch_ProController type, all in one gray. A sits on the right face button
 * and B on the bottom, the reverse of the Xbox360Controller table, and the d-pad entries use
 * CharConstants symbols as short labels.
 */
using System;
using UnityEngine;

public class SwitchControllerInfo : BaseControllerInfo
{
    public SwitchControllerInfo() : base(new Guid("7bf3154b-9db8-4d52-950f-cd0eed8a5819"), ControllerTypeEnum.Switch_ProController)
    {
        Color color = Colors.Gray;
        AddButton("A", "A", color, ButtonEnum.FaceButton_Right);
        AddButton("B", "B", color, ButtonEnum.FaceButton_Down);
        AddButton("X", "X", color, ButtonEnum.FaceButton_Up);
        AddButton("Y", "Y", color, ButtonEnum.FaceButton_Left);
        AddButton("Left Button", CharConstants.Switch_DpadLeft, color, ButtonEnum.DPad_Left);
        AddButton("Right Button", CharConstants.Switch_DpadRight, color, ButtonEnum.DPad_Right);
        AddButton("Up Button", CharConstants.Switch_DpadUp, color, ButtonEnum.DPad_Up);
        AddButton("Down Button", CharConstants.Switch_DpadDown, color, ButtonEnum.DPad_Down);
        // L and R are the shoulder buttons, ZL and ZR the triggers.
        AddButton("L", "L", color, ButtonEnum.ShoulderButton_L1);
        AddButton("R", "R", color, ButtonEnum.ShoulderButton_R1);
        AddButton("ZL", "ZL", color, ButtonEnum.ShoulderButton_L2);
        AddButton("ZR", "ZR", color, ButtonEnum.ShoulderButton_R2);
    }
}
