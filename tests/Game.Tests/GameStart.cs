using System.IO;
using UnityEngine;

/// <summary>Starts the game as the start program does, from a clean engine and a fresh data folder.</summary>
public static class GameStart
{
    public static string ToMainMenu()
    {
        EngineLoop.Reset();
        Managers.PersistentManagers.Clear();
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        Program.Start(dataPath);
        EngineLoop.RunUntil(() => Object.FindObjectOfType<MainMenu>() is MainMenu menu && menu.CanMove(), 3000);
        return dataPath;
    }
}
