/*
 * Moves each newly created player to the position configured for its player slot, reacting to the
 * player-created event it subscribes to in Initialize.
 */
using UnityEngine;

public class MultiCalsatiaCapturePositioner : SafeBehaviour
{
    public Vector2[] positions;

    protected override void Initialize()
    {
        base.Initialize();

        Managers.Event.onPlayerCreated += OnPlayerCreated;
    }

    private void OnPlayerCreated(BasePlayer player, SpawnCauseEnum origin)
    {
        var slot = player.GetState().playerSlot;
        // positions needs an entry for every player slot in use.
        var desiredPosition = positions[slot];
        
        player.SetPosition(desiredPosition);
    }
}
