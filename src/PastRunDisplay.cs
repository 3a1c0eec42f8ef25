using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Type = System.Type;

/// <summary>
/// A single past run displayed in the records menu's past runs
/// </summary>
public class PastRunDisplay : PoolObject
{
    #region Constants
    /// <summary>
    /// The calsatia icon separation
    /// </summary>
    private const float CalsatiaIconSeparation = 16f;
    #endregion

    #region Public fields
    /// <summary>
    /// The play time text
    /// </summary>
    public Text playTimeText;
    /// <summary>
    /// The players text
    /// </summary>
    public Text playersText;
    /// <summary>
    /// The worlds text
    /// </summary>
    public Text worldsText;
    /// <summary>
    /// The scrap text
    /// </summary>
    public Text scrapText;
    /// <summary>
    /// The calsatia text
    /// </summary>
    public Text calsatiaText;
    /// <summary>
    /// The victory icon
    /// </summary>
    public Image victoryIcon;
    /// <summary>
    /// The calsatia sprites
    /// </summary>
    public PlayerPaletteSprite[] calsatiaSprites;
    #endregion

    #region Private fields
    /// <summary>
    /// The run
    /// </summary>
    private RunState _run;

    /// <summary>
    /// Whether this is a header entry
    /// </summary>
    private bool _isHeader;
    #endregion

    #region Set methods
    /// <summary>
    /// Sets the run.
    /// </summary>
    /// <param name="run">The run.</param>
    public void SetRun(RunState run)
    {
        _run = run;
        Refresh();
    }

    /// <summary>
    /// Sets this instance as a header.
    /// </summary>
    public void SetAsHeader(bool isHeader)
    {
        _isHeader = isHeader;
        Refresh();
    }
    #endregion

    #region Display methods
    /// <summary>
    /// Refreshes this instance.
    /// </summary>
    public void Refresh()
    {
        // Disable all calsatia sprites
        for (int i = 0; i < calsatiaSprites.Length; i++) calsatiaSprites[i].SetGameObjectActive(false);
        // A header takes precedence over any run that has been set. With neither, the row is left
        // with all icons hidden.
        if (_isHeader) DisplayHeader();
        else if (_run != null) DisplayRun();
    }

    /// <summary>
    /// Displays the header.
    /// </summary>
    private void DisplayHeader()
    {
        playTimeText.text = UIStrings.Time.Highlight();
        worldsText.text = UIStrings.Worlds.Highlight();
        scrapText.text = UIStrings.Collected.Highlight();
        playersText.text = UIStrings.Players.Highlight();
        calsatiaText.SetGameObjectActive(true);
        calsatiaText.text = UIStrings.Calsatias.Highlight();
        victoryIcon.enabled = false;
    }

    /// <summary>
    /// Displays the run.
    /// </summary>
    private void DisplayRun()
    {
        calsatiaText.SetGameObjectActive(false);
        playTimeText.text = StringUtils.FormatTimeSpan(_run.unscaledPlayTime);
        playersText.text = _run.maxSimultaneousPlayers.ToString();
        // Displayed as the tier the run started on and the tier it reached, for example "1-4".
        worldsText.text = string.Format("{0}-{1}", _run.worldTierStarted, _run.worldTierReached);
        if (_run.currentState == RunState.RunStateEnum.Succeeded)
        {
            worldsText.text = worldsText.text.Highlight();
            victoryIcon.enabled = true;
        }
        else victoryIcon.enabled = false;
        scrapText.text = string.Format("{0}[scrap]", _run.scrapCollected);

        int calsatiaIndex = 0;
        List<RunState.CharacterUsage> stats = _run.characterUsageStats;
        // One icon per distinct calsatia and player-slot pair, in first-use order. Extra pairs
        // beyond the sprite count are dropped. The pair check scans earlier entries, which is
        // quadratic but lists are short.
        for (int i = 0; i < stats.Count && calsatiaIndex < calsatiaSprites.Length; i++)
        {
            RunState.CharacterUsage character = stats[i];
            bool alreadySeen = false;
            for (int j = 0; j < i && !alreadySeen; j++)
            {
                alreadySeen = character.calsatia == stats[j].calsatia && character.playerSlot == stats[j].playerSlot;
            }
            if (alreadySeen) continue;
            SetCalsatiaIcon(calsatiaSprites[calsatiaIndex], character.calsatia, character.paletteIndex);
            calsatiaIndex++;
        }
        for (int i = 0; i < calsatiaIndex; i++)
        {
            RectTransform rect = calsatiaSprites[i].GetComponent<RectTransform>();
            Vector2 position = rect.anchoredPosition;
            // Spreads the shown icons around the centre with 16 units between each. Only the
            // active icons are repositioned.
            position.x = MathUtils.GetDistributedOffset(i, calsatiaIndex - 1, CalsatiaIconSeparation);
            rect.anchoredPosition = position;
        }
    }

    /// <summary>
    /// Sets the calsatia icon.
    /// </summary>
    /// <param name="sprite">The sprite.</param>
    /// <param name="calsatia">The calsatia.</param>
    private void SetCalsatiaIcon(PlayerPaletteSprite sprite, CalsatiaType calsatia, int paletteIndex)
    {
        CalsatiaInfo info = Managers.PlayerInfo.GetCalsatiaInfo(calsatia);
        sprite.SetGameObjectActive(true);
        sprite.SetSprite(info.recordsIcon);
        // The stored palette index must be within the calsatia's palette list.
        sprite.SetPalette(info.palettes[paletteIndex]);
    }
    #endregion
}
