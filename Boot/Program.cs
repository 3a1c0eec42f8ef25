// The start: plays the engine player's part through the engine stand-in. It sets the persistent data
// path, registers a builder for each scene that the game loads (scenes themselves are not written),
// loads scene 0 and runs frames until Application.Quit or the frame count given, pressing what the
// command line asks, then prints the texts that the active UI shows.
//
//   dotnet run --project Boot -- [data folder] [--frames N] [--press Action@frame]... [--with TypeName]...
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");
        int frames = 3600;
        var presses = new List<(string name, int frame)>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--frames")
            {
                frames = int.Parse(args[++i]);
            }
            else if (args[i] == "--press")
            {
                string[] press = args[++i].Split('@');
                presses.Add((press[0], int.Parse(press[1])));
            }
            else if (args[i] == "--with")
            {
                SceneTools.With.Add(args[++i]);
            }
            else
            {
                dataPath = Path.GetFullPath(args[i]);
            }
        }

        Start(dataPath);
        for (int frame = 1; frame <= frames && !EngineLoop.QuitRequested; frame++)
        {
            foreach (var press in presses.Where(p => p.frame == frame))
            {
                Keys.Press(press.name, true);
            }
            foreach (var press in presses.Where(p => p.frame + Keys.HoldFrames == frame))
            {
                Keys.Press(press.name, false);
            }
            EngineLoop.RunFrame();
        }

        Console.WriteLine(EngineLoop.QuitRequested ? "== Quit after " + Time.frameCount + " frames" : "== Stopped after " + frames + " frames");
        Console.WriteLine("== Scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Console.WriteLine("== Texts on screen:");
        foreach (string text in DisplayTexts.Texts())
        {
            Console.WriteLine("  " + text);
        }
        Console.WriteLine("== Run:");
        foreach (string line in Status.Lines())
        {
            Console.WriteLine("  " + line);
        }
        return 0;
    }

    /// <summary>Sets the data folder, registers the scenes and loads scene 0, as the player does.</summary>
    public static void Start(string dataPath)
    {
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }
}
