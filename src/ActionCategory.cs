/// <summary>
/// Categories of actor actions: None, actions spaced by tens, and Uninterruptible.
/// </summary>
public enum ActionCategory{
    None,
    //Calsatias
    Attack=10,
    Module=20,
    Shapeshift=30,
    Crouch=35,
    Ultimate=40,

    Uninterruptible = 50,
}
