/*
 * Limits attacks with a single heat gauge clamped between 0 and 1500, starting at 750. Positive
 * amounts add heat and negative amounts draw it down. The value is shown on the player's energy
 * bar. TrySpend and TryHeatTick both change heat through the clamped Spend step.
 */
using UnityEngine;

public class PlayerLimiterHeat : IPlayerAttackLimiter {
    private const int MaxHeat = 1500;
    private const int OverheatThreshold = 1350;
    private const int LowHeatThreshold = 75;


    private BasePlayer _player;
    private PlayerState _playerState;
    private PlayerUI _playerUI;
    
    private int _heat = 750;

    public void SetPlayer(BasePlayer player) {
        _player = player;
        _playerState = _player.GetState();
        _playerUI = Managers.Canvas.GetPlayerUI(_playerState.playerSlot);
    }

    /// <summary>
    /// A negative spend needs at least that much heat, so -100 fails at 80. A positive spend only
    /// needs the gauge below its maximum, and zero always passes.
    /// </summary>
    public bool TrySpend(int spend, bool freeShot = false) {        
        var result = true;
        if (spend < 0) {
            result = _heat >= -spend;
        } else if (spend > 0) {
            result = !IsAtMax();
        }

        if (result && !freeShot) {
            Spend(spend);
        }
        return result;
    }

    private void Spend(int spend) {
        _heat = (_heat + spend).Cap(0, MaxHeat);
        UpdateUI(false);
    }

    public void GetAmmo(int[] ammo) {
        ammo[0] = _heat;
    }

    /// <summary>
    /// Reads only the first entry and, unlike Spend, does not clamp it.
    /// </summary>
    public void SetAmmo(int[] ammo) {
        _heat = ammo[0];
        UpdateUI();
    }

    public void UpdateUI() {
        UpdateUI(true);
    }

    private void UpdateUI(bool reset) {
        if (reset) {
            _playerUI.SetUsesEnergy(true);
            _playerUI.energyBar.SetMaxValue(MaxHeat);
        }
        _playerUI.energyBar.SetValue(_heat);
    }

    public bool UsesAmmo() {
        return true;
    }

    public int GetAmmoTypes() {
        return 1;
    }

    public bool CanReload(int attackParam) {
        return false;
    }

    public void ReloadPickup(PickupType pickupType, int attackParam) {}

    public bool IsOverheated() {
        return _heat >= OverheatThreshold;
    }

    public bool IsLowHeat() {
        return _heat <= LowHeatThreshold;
    }

    public bool IsAtMax() {
        return _heat >= MaxHeat;
    }

    /// <summary>
    /// A tick of zero is treated as cooling, so it succeeds while heat is above 0.
    /// </summary>
    public bool TryHeatTick(int tick) {
        var result = tick > 0 ? !IsAtMax() : _heat > 0;
        if (result) {
            Spend(tick);
        }

        return result;
    }
}
