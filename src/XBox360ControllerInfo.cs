/*
 * Button table for the Xbox360Controller type. Face buttons get colored labels: A bottom green, B
 * right red, X left blue, Y top yellow. Shoulders, triggers and Start are light gray, and Start
 * has the short label St.
 */
using System;
using UnityEngine;

public class XBox360ControllerInfo : BaseControllerInfo
{
    public XBox360ControllerInfo() : base(new Guid("d74a350e-fe8b-4e9e-bbcd-efff16d34115"), ControllerTypeEnum.Xbox360Controller)
    {
        AddButton("A", "A", Colors.LightGreen, ButtonEnum.FaceButton_Down);
        AddButton("B", "B", Colors.Red, ButtonEnum.FaceButton_Right);
        AddButton("X", "X", Colors.Blue, ButtonEnum.FaceButton_Left);
        AddButton("Y", "Y", Colors.Yellow, ButtonEnum.FaceButton_Up);
        AddButton("Left Shoulder", "LB", Colors.LightGray, ButtonEnum.ShoulderButton_L1);
        AddButton("Right Shoulder", "RB", Colors.LightGray, ButtonEnum.ShoulderButton_R1);
        AddButton("Left Trigger", "LT", Colors.LightGray, ButtonEnum.ShoulderButton_L2);
        AddButton("Right Trigger", "RT", Colors.LightGray, ButtonEnum.ShoulderButton_R2);
        AddButton("Start", "St", Colors.LightGray, ButtonEnum.Start);
    }
}
