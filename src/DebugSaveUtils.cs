/*
 * Debug helpers that load, write and delete the save game through one shared file system; the
 * delete call removes the file at SaveFilePath directly.
 */
using System.IO;
using UnityEngine;

public static class DebugSaveUtils {
    public static string SaveFilePath = $"{Application.persistentDataPath}/saveGame.sav";

    static IFileSystem _fileSystem = SaveGameUtils.CreateFileSystem();

    public static SaveGame DebugLoadSave() {
        bool _ = false;
        return SaveGameUtils.LoadAndVerifySave(_fileSystem, ref _);
    }

    public static void DebugWriteSave(SaveGame saveGame) {
        _fileSystem.WriteSave(saveGame);
    }

    public static void DebugDeleteSave() {
        File.Delete(SaveFilePath);
    }
}
