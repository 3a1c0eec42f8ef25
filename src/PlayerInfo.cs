using UnityEngine;

/// <summary>
/// Shared base data for Calsatias and pilots: health, ammo, palettes.
/// </summary>
public class PlayerInfo : ScriptableObject
{
    [Tooltip("Base number of hearts for this player.")]
    public int baseHearts;
    [Tooltip("Heart type shown for this player's health bar.")]
    public Heart heartPrefab;

    [Tooltip("Ammo information.")]
    public AmmoInfo[] ammoInfo;

    [Tooltip("Materials with palettes for the player.")]
    public Material[] palettes;

    [Tooltip("Small portrait (for the player UI and past run history filtering).")]
    public Sprite smallPortrait;
}
