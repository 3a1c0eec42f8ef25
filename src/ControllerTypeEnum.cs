/// <summary>
/// Input device kinds, from a generic controller and keyboard to the Switch variants.
/// </summary>
public enum ControllerTypeEnum {
    Unknown,

    GenericController,
    Keyboard,
    Xbox360Controller,
    DualShock4,
    Switch_LeftJoyCon,
    Switch_RightJoyCon,
    Switch_DualJoyCon,
    Switch_Handheld,
    Switch_ProController
}
