using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills in <see cref="CalsatiaOutlines"/> data for a tutorial page.
/// </summary>
public class CalsatiaTutorialPage : TutorialPage
{
    private PlayersManager _playersManager;
    public PlayerPaletteSpriteGroup spriteGroup;

    /// <summary>
    /// Retrieves components.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        _playersManager = Managers.GetManager<PlayersManager>();
    }

    /// <summary>
    /// Sets the player slot for the tutorial page's flavor graphics.
    /// </summary>
    public override void SetPlayerSlot(int playerSlot)
    {
        base.SetPlayerSlot(playerSlot);
        // The player sprites are only updated when a players manager was found during Initialize.
        if (_playersManager != null)
        {
            spriteGroup.SetPlayerState(Managers.Players.GetPlayer(playerSlot).GetState(), CalsatiaType.Unknown, false);
        }
    }
}
