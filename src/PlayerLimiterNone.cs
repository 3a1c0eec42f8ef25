/// <summary>
/// Lets every attack through with no ammo or heat: spending always succeeds, reloading never does,
/// and the setup, ammo and UI calls do nothing.
/// </summary>
public class PlayerLimiterNone : IPlayerAttackLimiter {
    public void SetPlayer(BasePlayer player) { }
    public bool TrySpend(int attackParam, bool freeShot = false) { return true; }
    public void SetAmmo(int[] ammo) { }
    public void GetAmmo(int[] ammo) { }
    public void UpdateUI() {}
    public bool UsesAmmo() { return false; }
    public int GetAmmoTypes() { return 0; }
    public bool CanReload(int attackParam) { return false; }
    public void ReloadPickup(PickupType pickupType, int attackParam) { }
}
