/*
 * Button table for the DualShock4 controller type, identified by a fixed hardware GUID. Face
 * buttons take symbol strings from CharConstants as their short labels, and every button is gray.
 */
using System;
using UnityEngine;

public class DS4ControllerInfo : BaseControllerInfo
{
    public DS4ControllerInfo() : base(new Guid("cd9718bf-a87a-44bc-8716-60a0def28a9f"), ControllerTypeEnum.DualShock4)
    {
        AddButton("Cross", CharConstants.PSX_Cross, Colors.Gray, ButtonEnum.FaceButton_Down);
        AddButton("Circle", CharConstants.PSX_Circle, Colors.Gray, ButtonEnum.FaceButton_Right);
        AddButton("Square", CharConstants.PSX_Square, Colors.Gray, ButtonEnum.FaceButton_Left);
        AddButton("Triangle", CharConstants.PSX_Triangle, Colors.Gray, ButtonEnum.FaceButton_Up);
        // Shoulder and trigger buttons use the same text for long and short labels.
        AddButton("L1", "L1", Colors.Gray, ButtonEnum.ShoulderButton_L1);
        AddButton("R1", "R1", Colors.Gray, ButtonEnum.ShoulderButton_R1);
        AddButton("L2", "L2", Colors.Gray, ButtonEnum.ShoulderButton_L2);
        AddButton("R2", "R2", Colors.Gray, ButtonEnum.ShoulderButton_R2);
    }
}
