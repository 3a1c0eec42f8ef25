/*
 * Serializable data for one artwork: its two sprites, how it is shown, its palette source and its
 * display offset.
 */
using System;
using UnityEngine;

[Serializable]
public class ArtworkInfo
{
	public enum ArtworkType {
		FullArtwork_Humanoid,
		FullArtwork_Beast,
		PixelArtwork
	}

	public Sprite thumbnail;
	public Sprite fullSizeArtwork;
	public ArtworkType artworkType;
	public CalsatiaType calsatia;
	public Vector2 relativeOffset;
}
