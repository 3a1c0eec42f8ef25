/*
 * Serializable save record pairing a calsatia type with a palettes count.
 */
using System;

[Serializable]
public class SaveGameCalsatiaPaletteUnlock
{
	public CalsatiaType calsatia;
	public int palettes;
}
