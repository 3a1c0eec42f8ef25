/*
 * Serializable save record of a music and world type pair. It overrides equality and hashing, so
 * two instances with the same pair compare equal and hash alike.
 */
using System;

[Serializable]
public class SaveGameMusicUnlock
{
	public MusicType musicType;
	public WorldType worldType;
	
	public SaveGameMusicUnlock(MusicType musicType, WorldType worldType)
	{
		this.musicType = musicType;
		this.worldType = worldType;
	}
	
	public override bool Equals(System.Object obj)
	{
		// A null argument or an object of another type fails the cast and compares unequal.
		SaveGameMusicUnlock o = obj as SaveGameMusicUnlock;
		return (o != null) && (musicType == o.musicType) && (worldType == o.worldType);
	}
	
	public override int GetHashCode()
	{
		int hash = -773828537;
		hash = hash * -1521134295 + musicType.GetHashCode();
		hash = hash * -1521134295 + worldType.GetHashCode();
		return hash;
	}
}
