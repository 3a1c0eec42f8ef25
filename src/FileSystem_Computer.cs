using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class FileSystem_Computer : IFileSystem
{
    private string _saveFilePath;

    public void Initialize()
    {
        _saveFilePath = Application.persistentDataPath + "/saveGame.sav";
    }

    public void OnApplicationQuit()
    {
    }

    public object LoadSave(BinaryFormatter formatter)
    {
        object saveGame = null;
        try
        {
            if (File.Exists(_saveFilePath))
            {
                using (FileStream file = File.Open(_saveFilePath, FileMode.Open))
                {
                    saveGame = formatter.Deserialize(file);
                }
            }
            else
            {
                Log.Warn("No savegame found");
            }
        }
        catch (SerializationException e)
        {
            Log.Err("Serialization exception caught while loading save: " + e.Message + "\n" + e.StackTrace);
        }
        catch (IOException e)
        {
            Log.Err("I/O exception caught while loading save: " + e.Message + "\n" + e.StackTrace);
        }
        return saveGame;
    }

    public void WriteSave(object saveGame)
    {
        try
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream file = File.Create(_saveFilePath);

            formatter.Serialize(file, saveGame);
            file.Close();
        }
        catch (SerializationException e)
        {
            Log.Err("Serialization exception caught while writing save: " + e.Message + "\n" + e.StackTrace);
        }
        catch (IOException e)
        {
            Log.Err("I/O exception caught while writing save: " + e.Message + "\n" + e.StackTrace);
        }
    }

    public void ResetPreferences()
    {
        PlayerPrefs.DeleteAll();
    }

    public void SavePreferences()
    {
        PlayerPrefs.Save();
    }
}
