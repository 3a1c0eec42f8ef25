/*
 * Anchors a description panel to one player. SetPlayerSlot and UI scale changes both call Refresh,
 * which applies scale and anchors for that slot and sets the player tag. The tag shows the slot
 * number plus one in that player's colour when more than one player is in the game, and is empty
 * otherwise. ClearText blanks the title and the body.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerDescription : DescriptionWithTitle
{
    public SymbolText playerTag;

    public MultiplayerAnchors multiplayerAnchors;

    private int _playerSlot;

    protected void OnEnable()
    {
        Managers.Event.onPlayerUIScaleChanged += OnPlayerUIScaleChanged;
    }
    protected void OnDisable()
    {
        if (!GameFlowManager.IsSceneClosing())
            Managers.Event.onPlayerUIScaleChanged -= OnPlayerUIScaleChanged;
    }
    // Public interface
    public void SetPlayerSlot(int playerSlot)
    {
        _playerSlot = playerSlot;
        Refresh();
    }

    // Event callbacks
    private void OnPlayerUIScaleChanged(PlayerUIScaleEnum scale)
    {
        Refresh();
    }

    // Implementation methods

    private void Refresh()
    {
        // Refresh can run from SetPlayerSlot before the component has initialized, so
        // initialization is forced first.
        EnsureInitialized();

        multiplayerAnchors.ApplyScaleAndAnchors(_rectTransform, _playerSlot);

        if (playerTag != null)
        {
            if (Managers.GameState.GetPlayerCount() > 1)
                playerTag.text = StringUtils.Highlight(string.Format(UIStrings.PlayerAbbreviation, _playerSlot + 1), GameConstants.PlayerColors[_playerSlot]);
            else
                playerTag.text = string.Empty;
        }
    }

    public void ClearText()
    {
        titleComponent.text = string.Empty;
        textComponent.text = string.Empty;
    }
}
