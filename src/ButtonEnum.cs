/// <summary>
/// Controller button codes; after each explicit value, the following names count upward by one.
/// </summary>
public enum ButtonEnum{
    None=-1,
    ShoulderButton_L2=4,ShoulderButton_R2,FaceButton_Down,FaceButton_Right,FaceButton_Left,FaceButton_Up,ShoulderButton_L1,ShoulderButton_R1,Select,Start,
    DPad_Up=16,DPad_Right,DPad_Down,DPad_Left
}
