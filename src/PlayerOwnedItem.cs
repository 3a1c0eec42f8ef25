/*
 * Ties a physical object to a player slot, registering it with the players manager and
 * unregistering it on removal. If no player holds the slot, the item removes itself at once with a
 * dependency reason. OnPlayerDead removes it with the destroyed reason.
 */
using UnityEngine;

public class PlayerOwnedItem : PhysicalObject {
    protected int _playerSlot;
    protected BasePlayer _player;

    public virtual void SetPlayerSlot(int playerSlot) {
        _playerSlot = playerSlot;
        _player = Managers.Players.GetPlayer(playerSlot);
        if (_player == null) {
            Remove(RemoveReasonEnum.Dependency);
            return;
        }

        Managers.Players.RegisterPlayerOwnedItem(_playerSlot, this);
    }
    
    public int GetPlayerSlot() {
        return _playerSlot;
    }
    
    public virtual void OnPlayerDead() {
        Remove(RemoveReasonEnum.Destroyed);
    }

    public override void Remove(RemoveReasonEnum reason) {
        Managers.Players.UnregisterPlayerOwnedItem(_playerSlot, this);
        base.Remove(reason);
    }
}
