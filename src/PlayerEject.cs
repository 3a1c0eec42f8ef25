/*
 * Drives a player's eject countdown. Added charge lowers the cooldown stored in the player state,
 * and the UI is redrawn against the maximum eject charge.
 */
using UnityEngine;

public class PlayerEject : SafeBehaviour {
    private PlayerUI _playerUI;
    private PlayerEntity _entity;
    private PlayerState _state;
    private PlayerInfoManager _playerInfoManager;

    protected override void Initialize() {
        base.Initialize();

        _entity = GetComponent<PlayerEntity>();
    }

    private void Start(){
        _state = _entity.GetPlayerState();
        _playerUI = Managers.Canvas.GetPlayerUI(_state.playerSlot);
        _playerUI.SetEjectMode(EjectModeEnum.Eject);
        UpdateEjectText();
    }

    public void AddCharge(float charge) {
        // Floored at 0, for example a cooldown of 2 minus a charge of 5 gives 0. Start must have
        // run first, because it fetches the state and UI.
        _state.ejectCooldown = Mathf.Max(0f, _state.ejectCooldown - charge);
        UpdateEjectText();
    }

    private void UpdateEjectText() {
        _playerUI.SetEjectCountdown(_state.ejectCooldown, DamageConstants.MaxEjectCharge);
    }
}
