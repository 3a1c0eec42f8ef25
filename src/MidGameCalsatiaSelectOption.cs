using UnityEngine;

/// <summary>
/// An option to select a calsatia mid game
/// </summary>
public class MidGameCalsatiaSelectOption : CommandMenuOption
{
    #region Public fields
    /// <summary>
    /// The player portrait
    /// </summary>
    public PlayerPaletteSprite portrait;
    #endregion

    #region Initialize methods
    /// <summary>
    /// Initializes this option.
    /// </summary>
    /// <param name="player">The player this option is for.</param>
    /// <param name="info">The initial info of this option.</param>
    public void Initialize(MidGameCalsatiaSelectPlayer player, CalsatiaInfo info)
    {
        // The command receives the portrait, so selecting the option can act on the palette it
        // shows.
        Initialize(new MidGameCalsatiaSelectCommand(info.type, player, portrait));
        // Only palettes unlocked for this calsatia type can be cycled. The state comes from the
        // player this option belongs to.
        portrait.SetPalettes(player.GetState(), false, info.palettes, Managers.Unlocks.GetAvailablePaletteCount(info.type));
        portrait.SetSprite(info.portrait);
    }
    #endregion

    #region Palette methods
    /// <summary>
    /// Cycles the palette.
    /// </summary>
    /// <param name="offset">The offset.</param>
    public void CyclePalette(int offset)
    {
        portrait.CyclePalette(offset);
    }

    /// <summary>
    /// Updates the palette.
    /// </summary>
    public void UpdatePalette()
    {
        portrait.UpdatePalette();
    }
    #endregion
}
