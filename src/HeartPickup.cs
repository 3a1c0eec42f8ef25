/// <summary>
/// Health pickup that stays in place while the player has full health.
/// </summary>
public class HeartPickup : Pickup
{
    protected override PickupType GetPickupType()
    {
        return PickupType.Health;
    }

    protected override bool CanPickUp(BasePlayer player)
    {
        return !player.IsAtMaxHealth();
    }
}
