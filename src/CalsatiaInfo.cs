/*
 * Holds data only and runs no logic. It extends PlayerInfo with a palette index, a type and
 * per-form data. It also holds sprites and centre offsets for each place the Calsatia is drawn:
 * the select screen and stations, a delivery-capsule spawn and a powered-off replacement.
 */
using UnityEngine;

/// <summary>
/// Designer data for one playable Calsatia: forms, sprites and their screen offsets, and palettes.
/// </summary>
[CreateAssetMenu(menuName = "Calsatias/Calsatia Info")]
public class CalsatiaInfo : PlayerInfo
{
    [Tooltip("Zero-based palette index corresponding to the 'red' palette of the Calsatia.")]
    public int redPaletteIndex;

    [Tooltip("Type of this calsatia.")]
    public CalsatiaType type;

    /// <summary>
    /// One CalsatiaFormInfo per form, and each one carries its own idle sprite, idle offsets and
    /// default loadout.
    /// </summary>
    [Tooltip("Information on each of the Calsatia's forms.")]
    public CalsatiaFormInfo[] formsInfo;

    [Header("Sprites and Offsets")]
    [Tooltip("Sprite of the Calsatia on the select screen and module / service stations.")]
    public Sprite serviceStationSprite;
    [Tooltip("Offset of the Calsatia's center with respect of 0,0 in the Calsatia select screen and module / service stations.")]
    public Vector2 serviceStationOffset;

    [Tooltip("Offset of the Calsatia's center with respect of 0,0 when the player spawns via delivery capsule.")]
    public Vector2 deliveryCapsuleOffset;

    [Tooltip("Calsatia's powered off sprite")]
    public Sprite powerOffSprite;
    [Tooltip("Offset of the Calsatia's center with respect of 0,0 when a replacement is reissued.")]
    public Vector2 poweredOffOffset;

    [Tooltip("Large portrait (for initial Calsatia select).")]
    public Sprite portrait;

    [Tooltip("Icon used to represent the Calsatia in the past run history.")]
    public Sprite recordsIcon;

    [Tooltip("Fill version of the Calsatia's artwork.")]
    public Sprite fullArtwork;
    [Tooltip("Pixel art version of the Calsatia's artwork.")]
    public Sprite pixelArtwork;

    [Tooltip("Number of unlocked palettes for this Calsatia on a fresh savegame.")]
    public int freePalettes = 4;
}
