/*
 * Serializable anchor and scale settings that place a player's UI rect according to the
 * player-count mode and the player's slot. The anchor centre is chosen by mode. In the
 * three-or-four-player layout, slots 2 and up move vertically. Odd slots are mirrored, and the
 * scale depends only on the mode.
 */
using System;
using UnityEngine;
using Utils.Components;

[Serializable]
public class MultiplayerAnchors
{
    public Vector2 anchorSize = Vector2.zero;
    public Vector2 anchor1P = new Vector2(0.50f, 0.70f);
    public Vector2 anchor2P = new Vector2(0.25f, 0.70f);
    public Vector2 anchor3P4P = new Vector2(0.25f, 0.70f);
    public float yOffset3P4P = -0.4f;
    public float scale1P2P = 1;
    public float scale3P4P = 0.7f;
    public bool fitToAnchors = true;

    public void ApplyScaleAndAnchors(RectTransform rect, int playerSlot)
    {
        PlayerUIScaleEnum scaleType = Managers.UI.GetPlayerUIScale();
        // The anchors span anchorSize around the chosen centre. A size of (0.2, 0.1) around (0.5,
        // 0.7) gives min (0.4, 0.65) and max (0.6, 0.75).
        Vector2 diffFromCenter = anchorSize / 2;
        // A mode not matched below leaves the centre at zero.
        Vector2 anchors = Vector2.zero;
        switch (scaleType)
        {
            case PlayerUIScaleEnum.SinglePlayer:
                anchors = anchor1P;
                break;
            case PlayerUIScaleEnum.TwoPlayers:
                anchors = anchor2P;
                break;
            case PlayerUIScaleEnum.ThreeOrFourPlayers:
                anchors = anchor3P4P;
                // Slots 2 and 3 form the lower pair. With the defaults, 0.7 - 0.4 puts them at y
                // 0.3.
                if (playerSlot >= 2)
                {
                    anchors.y += yOffset3P4P;
                }
                break;
        }
        // Odd slots, 1 and 3, are flipped.
        bool flip = playerSlot % 2 == 1;
        rect.SetAnchors(anchors - diffFromCenter, anchors + diffFromCenter, fitToAnchors, flip);
        rect.SetScale(scaleType == PlayerUIScaleEnum.ThreeOrFourPlayers ? scale3P4P : scale1P2P);
    }
}
