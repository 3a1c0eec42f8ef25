/// <summary>
/// Core-type pickup that the inherited rules let every touching player collect.
/// </summary>
public class CorePickup : Pickup
{
    protected override PickupType GetPickupType()
    {
        return PickupType.Core;
    }
}
