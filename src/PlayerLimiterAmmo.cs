/*
 * Limits attacks by per-type ammo counts kept in the player state. Each shot spends one round,
 * pickups refill rounds, and the UI ammo bars are kept in step. SetPlayer must run first to cache
 * the info, state and UI. The single-type private SetAmmo clamps between zero and the computed
 * maximum, while the array overload copies values without clamping.
 */
using UnityEngine;

public class PlayerLimiterAmmo : IPlayerAttackLimiter {
    private BasePlayer _player;
    private PlayerInfo _playerInfo;
    private PlayerState _playerState;
    private PlayerUI _playerUI;
    
    public void SetPlayer(BasePlayer player) {
        _player = player;
        _playerInfo = _player.GetInfo();
        _playerState = _player.GetState();
        _playerUI = Managers.Canvas.GetPlayerUI(_playerState.playerSlot);
    }

    /// <summary>
    /// attackParam indexes the ammo array. A free shot still needs at least one round but does not
    /// spend it.
    /// </summary>
    public bool TrySpend(int attackParam, bool freeShot = false) {        
        bool result = _playerState.ammo[attackParam] >= 1;
        if (result && !freeShot) {
            SetAmmo(attackParam, _playerState.ammo[attackParam] - 1);
        }
        return result;
    }

    public void GetAmmo(int[] ammo) {
        for (int i = 0; i < _playerState.ammo.Length; i++) {
            ammo[i] = _playerState.ammo[i];
        }
    }

    /// <summary>
    /// Copies as many entries as the state array holds, so the input must be at least that long.
    /// </summary>
    public void SetAmmo(int[] ammo) {
        for (int i = 0; i < _playerState.ammo.Length; i++) {
            _playerState.ammo[i] = ammo[i];
        }
        UpdateUI(false);
    }
    
    /// <summary>
    /// The public refresh also resends the per-type ammo info; internal updates only redraw the
    /// counts.
    /// </summary>
    public void UpdateUI() {
        UpdateUI(true);
    }

    public bool UsesAmmo() {
        return true;
    }

    public int GetAmmoTypes() {
        return _playerState.ammo.Length;
    }

    public bool CanReload(int attackParam) {
        return !PlayerUtils.IsAtMaxAmmo(_playerState, _playerInfo, attackParam);
    }

    /// <summary>
    /// A small pickup gives one round and a large one gives the type's reloadPerPickup; other
    /// pickup types change nothing.
    /// </summary>
    public void ReloadPickup(PickupType pickupType, int ammoType) {
        switch (pickupType) {
            case PickupType.SmallAmmo:
                RestoreAmmo(ammoType, 1);
                break;
            case PickupType.LargeAmmo:
                RestoreAmmo(ammoType, _playerInfo.ammoInfo[ammoType].reloadPerPickup);
                break;
        }
    }

    public void RestoreAmmo(int ammoType, int amount) {
        SetAmmo(ammoType, _playerState.ammo[ammoType] + amount);
    }

    private void UpdateUI(bool reset = false) {
        if (reset)
            _playerUI.SetAmmoInfo(_playerInfo.ammoInfo);
        
        for (var i = 0; i < _playerState.ammo.Length; i++) {
            _playerUI.SetAmmo(i, _playerState.ammo[i], GetMaxAmmo(i));
        }
        
        // debugging: 
        if (_playerState.ammo.Length != _playerInfo.ammoInfo.Length) {
            Log.Err($"Mismatching ammo array length: player state: {_playerState.ammo.Length}; player info: {_playerInfo.ammoInfo.Length}");
        }
    }
    
    private void SetAmmo(int ammoType, int ammo) {
        // Example: with a maximum of 10 and 9 rounds, a large pickup of 5 gives 14, which is
        // capped to 10.
        _playerState.ammo[ammoType] = ammo.Cap(0, GetMaxAmmo(ammoType));
        UpdateUI(false);
    }
    
    private int GetMaxAmmo(int ammoType) {
        return PlayerUtils.GetMaxAmmo(_playerState, _playerInfo, ammoType);
    }
}
