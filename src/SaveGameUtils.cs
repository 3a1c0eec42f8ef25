/*
 * Creates the file system and turns whatever the save file holds into a current SaveGame.
 * LoadAndVerifySave deserializes through SaveGameBinder and creates a fresh save when nothing
 * loads; otherwise it passes the object through ISaveGame.EnsureIntegrity, which may upconvert
 * older versions. The shouldWrite flag tells the caller whether the result needs to be written
 * back.
 */
using System.Runtime.Serialization.Formatters.Binary;

/* HOW TO MODIFY THE SAVE FORMAT
 * 
 *  PLEASE SEE SaveGame.cs
 * 
 */

public static class SaveGameUtils
{
	public static IFileSystem CreateFileSystem()
	{
		IFileSystem fileSystem = new FileSystem_Computer();
		fileSystem.Initialize();
		
		return fileSystem;
	}
	
	// Create a new save game to start the game with
	public static SaveGame CreateSaveGame()
	{
		return new SaveGame_V4();
	}
	
	// Load a save game from the file system, or create a new one if none was found
	public static SaveGame LoadAndVerifySave(IFileSystem fileSystem, ref bool shouldWrite)
	{
		SaveGame saveGame;

		// Create a formatter that can deserialize system types from files generated with legacy formats
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Binder = new SaveGameBinder();

		// The binder governs which types deserialization creates; a null result is treated as no
		// existing save.
		object rawSaveGame = fileSystem.LoadSave(binaryFormatter);
		if (rawSaveGame == null)
		{
			saveGame = CreateSaveGame();
			shouldWrite = true;
		}
		else
		{
			saveGame = ConvertSaveGame(rawSaveGame, ref shouldWrite);
		}
		
		return saveGame;
	}

	private static SaveGame ConvertSaveGame(object rawSaveGame, ref bool shouldWrite)
	{
		SaveGame finalSave;

		// Objects that do not implement ISaveGame skip repair and then fail the SaveGame cast
		// below.
		if (rawSaveGame is ISaveGame saveGame)
		{
			rawSaveGame = saveGame.EnsureIntegrity(ref shouldWrite);
		}

		finalSave = rawSaveGame as SaveGame;
		// An unusable object is replaced by a new save, and shouldWrite is forced false so loading
		// does not write it out.
		if (finalSave == null)
		{
			Log.Err($"Could not load save game of type {typeof(SaveGame)}");
			finalSave = CreateSaveGame();
			shouldWrite = false;
		}
		return finalSave;
	}
}
