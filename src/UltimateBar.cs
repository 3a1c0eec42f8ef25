/*
 * Makes every symbol text on the bar show the given player's input bindings instead of the default
 * ones.
 */
using UnityEngine;

public class UltimateBar : Bar
{
    public SymbolText[] texts;

    public void SetPlayer(BasePlayer player)
    {
        int playerSlot = player.GetState().playerSlot;
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].SetPlayerSlot(playerSlot);
        }
    }
}
