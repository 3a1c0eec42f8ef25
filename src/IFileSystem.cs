using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Platform storage for the save game and the preferences.
/// </summary>
public interface IFileSystem {
    void Initialize();
    void OnApplicationQuit();
    object LoadSave(BinaryFormatter formatter);
    void WriteSave(object saveGame);
    object GetPref<T>(string prefName, T defaultValue);
    void SetPref<T>(string prefName, T value);
    void ResetPreferences();
    void SavePreferences();
}
