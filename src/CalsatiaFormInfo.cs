/*
 * Designer asset for one form, holding its idle sprite, its start loadout and idle-sprite offsets
 * per UI scale. GetIdleSpriteOffset looks up the offset by linear search and falls back to the Any
 * entry.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "Calsatias/Calsatia Form Info")]
[Serializable]
public class CalsatiaFormInfo : ScriptableObject
{
    [Serializable]
    public class IdleSpriteOffset
    {
        public PlayerUIScaleEnum scale;
        public Vector2 offset;
    }


    [Tooltip("Form's idle sprite.")]
    public Sprite idleSprite;
    [Tooltip("Offset to add to the idle sprite (depending on the player UI scale), so that it's centered.")]
    [ArrayElementTitle("scale")]
    public IdleSpriteOffset[] idleSpriteOffsets;
    [Tooltip("Modules that this forms starts with.")]
    public ModulesLoadout defaultLoadout;


    public Vector2 GetIdleSpriteOffset(PlayerUIScaleEnum scale)
    {
        Vector2 offset = Vector2.zero;
        bool found = false;

        // When several entries share a scale, the first one wins.
        for (int i = 0; i < idleSpriteOffsets.Length && !found; i++)
        {
            if (idleSpriteOffsets[i].scale == scale)
            {
                offset = idleSpriteOffsets[i].offset;
                found = true;
            }
        }

        // When neither the requested scale nor Any has an entry, the result stays Vector2.zero.
        // The scale != Any check limits the recursion to a single fallback.
        if (!found && scale != PlayerUIScaleEnum.Any)
        {
            offset = GetIdleSpriteOffset(PlayerUIScaleEnum.Any);
        }

        return offset;
    }
}
