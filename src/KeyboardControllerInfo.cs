/*
 * Keyboard type info with a single Return entry matched by element id 58 rather than by a
 * ButtonEnum.
 */
using System;
using UnityEngine;

public class KeyboardControllerInfo : BaseControllerInfo
{
    public KeyboardControllerInfo() : base(new Guid("ae4830f9-63db-4d4c-90b3-1beb46ecaf49"), ControllerTypeEnum.Keyboard)
    {
        AddButton("Return", "²", Colors.LightGray, ButtonEnum.None, 58);
    }
}
