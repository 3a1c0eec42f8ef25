using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/* HOW TO MODIFY THE SAVE FORMAT
 * 
 *  PLEASE SEE SaveGame.cs
 * 
 */

// Since save games can be written from one version and read from another, we must control how the runtime understands types as they change
public class SaveGameBinder : SerializationBinder
{
	public override Type BindToType(string assemblyName, string typeName)
	{
		// Name changes from Checkpoint to SaveGameOldData
		// This code is still here to allow loading a save made on the oldest version of the save format
		if (typeName == "Checkpoint")
		{
			typeName = "SaveGameOldData";
		}
		else if (typeName == "SaveGame")
		{
			typeName = "SaveGame_V3";
		}
		// Change e.g. SaveGame+EnemyStats to SaveGameEnemyStats
		typeName = typeName.Replace("SaveGame+EnemyStats", "SaveGameEnemyStats");
		typeName = typeName.Replace("SaveGame+ModuleUnlockState", "SaveGameModuleUnlock");
		typeName = typeName.Replace("SaveGame+CalsatiaPaletteUnlockState", "SaveGameCalsatiaPaletteUnlock");
		
		Type type = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
		// A save holds only the game's own types, plain values and generic collections of them, so
		// any other type named in the file is refused rather than left to the formatter to load
		if (type == null || !IsSaveGameType(type))
		{
			throw new SerializationException("Type not allowed in a save game: " + type);
		}
		return type;
	}

	private static bool IsSaveGameType(Type type)
	{
		if (type.IsArray)
		{
			return IsSaveGameType(type.GetElementType());
		}
		if (type.IsGenericType)
		{
			return type.Namespace == "System.Collections.Generic" && Array.TrueForAll(type.GetGenericArguments(), IsSaveGameType);
		}
		return type.Assembly == typeof(SaveGame).Assembly || type.IsPrimitive || type == typeof(string);
	}
}
