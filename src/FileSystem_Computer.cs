/*
 * Keeps the save game in a binary-serialized file under Unity's persistent data path, and keeps
 * preferences in PlayerPrefs. Initialize must run before LoadSave or WriteSave, because it builds
 * the file path both of them use. Both save methods log serialization and I/O failures instead of
 * throwing them, so a failed or missing load returns null. Preference reads and writes are routed
 * by the runtime type of the value (int, float or string), and values of other types never reach
 * PlayerPrefs.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class FileSystem_Computer : IFileSystem
{
    private string _saveFilePath;

    public void Initialize()
    {
        // This is the only place the path is set, so both save methods depend on Initialize having
        // run first.
        _saveFilePath = Application.persistentDataPath + "/saveGame.sav";
    }

    public void OnApplicationQuit()
    {
    }

    public object LoadSave(BinaryFormatter formatter)
    {
        // Stays null when there is no file or the read fails, so callers must handle a null save.
        object saveGame = null;
        // Only serialization and I/O exceptions are caught; any other exception type propagates to
        // the caller.
        try
        {
            if (File.Exists(_saveFilePath))
            {
                // The using block closes the stream even when Deserialize throws.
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
            // File.Create overwrites any existing save, so each write replaces the previous file
            // entirely.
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

    /// <summary>
    /// Preferences live in PlayerPrefs, which holds ints, floats and strings; the default value's
    /// type picks which one is read.
    /// </summary>
    public object GetPref<T>(string prefName, T defaultValue)
    {
        // Example: GetPref("volume", 0.5f) reads a float, while a default of another type, such as
        // a bool, is returned unchanged and PlayerPrefs is never read.
        object value = defaultValue;
        if (defaultValue is int intDefault)
        {
            value = PlayerPrefs.GetInt(prefName, intDefault);
        }
        else if (defaultValue is float floatDefault)
        {
            value = PlayerPrefs.GetFloat(prefName, floatDefault);
        }
        else if (defaultValue is string stringDefault)
        {
            value = PlayerPrefs.GetString(prefName, stringDefault);
        }
        return value;
    }

    public void SetPref<T>(string prefName, T value)
    {
        // A value of any type other than int, float or string is silently ignored.
        if (value is int intValue)
        {
            PlayerPrefs.SetInt(prefName, intValue);
        }
        else if (value is float floatValue)
        {
            PlayerPrefs.SetFloat(prefName, floatValue);
        }
        else if (value is string stringValue)
        {
            PlayerPrefs.SetString(prefName, stringValue);
        }
    }

    public void ResetPreferences()
    {
        PlayerPrefs.DeleteAll();
    }

    public void SavePreferences()
    {
        // Flushes pending PlayerPrefs changes to disk; SetPref on its own does not force a write.
        PlayerPrefs.Save();
    }
}
