/*
 * Menu cursor for the calsatia select screen. Up and down input cycles the player's palette and
 * gives a haptic tick, while any other movement falls through to normal cursor navigation.
 */
using UnityEngine;

public class CalsatiaSelectCursor : MenuCursor
{
    private CalsatiaSelectPlayer _calsatiaSelectPlayer;

    public override void SetPlayer(int playerSlot)
    {
        base.SetPlayer(playerSlot);

        // The base call must run first because it fills _player, and the cast assumes that player
        // is a CalsatiaSelectPlayer.
        _calsatiaSelectPlayer = (CalsatiaSelectPlayer)_player;
    }

    public override void CreateDescription(MultiplayerDescription descriptionPrefab, Transform descriptionParent)
    {
        // The given parent is ignored, and the description is always placed on the Menu canvas
        // layer.
        base.CreateDescription(descriptionPrefab, Managers.Canvas.GetCanvas(UILayerEnum.Menu).transform);
    }

    protected override void MoveCursor(Vector2i movement, int maxSteps)
    {
        if (movement.y != 0)
        {
            Managers.Haptics.OnMenuMove(_playerSlot);
            _calsatiaSelectPlayer.CyclePalette(movement.y);
        }
        else
        {
            base.MoveCursor(movement, maxSteps);
        }
    }

    public override void OnBackButtonPressed()
    {
        // Backing out resets the game flow with false instead of closing a menu.
        Managers.GameFlow.ResetGame(false);
    }
}
