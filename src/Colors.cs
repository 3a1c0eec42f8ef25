/*
 * A shared colour palette built from 0–255 channel values, plus role aliases such as highlight,
 * title and disable colours that point at palette entries.
 */
using UnityEngine;

public static class Colors {
	/// <summary>
	/// Each channel is divided by 255, so 133 becomes about 0.52. Alpha defaults to fully opaque.
	/// </summary>
	static private Color MakeColor(int r, int g, int b, int a = 255) {
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}
	
	/// <summary>
	/// White with zero alpha, not black, so only the alpha channel differs from White.
	/// </summary>
	public static readonly Color Transparent = MakeColor(255, 255, 255, 0);
	public static readonly Color White = MakeColor(255, 255, 255);
	public static readonly Color LightGray = MakeColor(210, 210, 210);
	public static readonly Color Gray = MakeColor(133, 133, 133);
	public static readonly Color DarkGray = MakeColor(93, 93, 93);
	public static readonly Color Black = MakeColor(0, 0, 0);

	public static readonly Color Pink = MakeColor(243, 137, 245);
	public static readonly Color LightRed = MakeColor(245, 85, 93);
	public static readonly Color Red = MakeColor(196, 36, 48);
	public static readonly Color DarkRed = MakeColor(137, 30, 43);

	public static readonly Color DarkOrange = MakeColor(237, 118, 20);
	public static readonly Color LightOrange = MakeColor(255, 162, 20);

	public static readonly Color Yellow = MakeColor(255, 237, 87);

	public static readonly Color LightGreen = MakeColor(153, 230, 95);

	public static readonly Color LightBlue = MakeColor(0, 205, 249);
	public static readonly Color Blue = MakeColor(0, 105, 170);
	public static readonly Color DarkBlue = MakeColor(0, 57, 109);

	/// <summary>
	/// Color is a struct, so each alias copies its source when static fields initialize in
	/// declaration order. Each alias must therefore stay below the entry it names.
	/// </summary>
	public static readonly Color HighlightColor = Yellow;
	public static readonly Color HighlightRedColor = LightRed;
	public static readonly Color TitleColor = LightBlue;
	public static readonly Color DisableColor = Gray;
	public static readonly Color UltimateColor = Yellow;
}
