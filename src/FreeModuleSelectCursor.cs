/*
 * Menu cursor whose image switches between the normal sprite set and the passive-module sprite
 * set, taking from whichever set applies the sprite for its player slot.
 */
using UnityEngine;

public class FreeModuleSelectCursor : MenuCursor
{
    [Header("Calsatia Select Cursor")]
    public Sprite[] passiveModuleCursorSprites;

    public void SetPassiveModuleCursor(bool passive)
    {
        cursorImage.sprite = SpriteUtils.GetPlayerSlotSprite(passive ? passiveModuleCursorSprites : cursorSprites, _playerSlot);
    }
}
