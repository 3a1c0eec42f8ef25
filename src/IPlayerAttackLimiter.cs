/// <summary>
/// Limits a player's attacks by ammo, heat or nothing at all.
/// </summary>
public interface IPlayerAttackLimiter {
    void SetPlayer(BasePlayer player);
    bool TrySpend(int spend, bool freeShot = false);
    void GetAmmo(int[] ammo);
    void SetAmmo(int[] ammo);
    void UpdateUI();
    bool UsesAmmo();
    int GetAmmoTypes();
    bool CanReload(int attackParam);
    void ReloadPickup(PickupType pickupType, int attackParam);
}
