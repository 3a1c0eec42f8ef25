/// <summary>
/// Creates one traveler for each ammo type the player's attack limiter can reload and tags it with
/// that index. It succeeds only if at least one was made, so otherwise the pickup stays.
/// </summary>
public class AmmoPickup : Pickup
{
    protected override PickupType GetPickupType()
    {
        return PickupType.LargeAmmo;
    }

    protected override bool TryPickUp(BasePlayer player)
    {
        bool result = false;

        IPlayerAttackLimiter playerAttackLimiter = player.GetAttackLimiter();
        int ammoTypes = playerAttackLimiter.GetAmmoTypes();
        for (int i = 0; i < ammoTypes; i++)
        {
            if (playerAttackLimiter.CanReload(i))
            {
                CreatePickupTraveler(player).ammoType = i;
                result = true;
            }
        }

        return result;
    }
}
