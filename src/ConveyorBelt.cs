/// <summary>
/// Conveyor belt platform that transfers velocity to whatever is grounded on top of it.
/// </summary>
public class ConveyorBelt : DropDownPlatform
{
    /// <summary>
    /// Velocity transfer rate. The transfer itself happens outside this class.
    /// </summary>
    public float moveTransferRate = 1f;
}
