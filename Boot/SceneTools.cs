// The start's additions to the scenes it builds: the exception handler that the game's scenes hold after
// their managers, and the in-scene tools that a developer drops into a scene by hand (the simulations,
// the debug texts...), named on the command line with --with TypeName: each on an object of its own,
// its references filled like the scene's, in the first game scene loaded (one that holds every manager
// of the game: the spaceship on a new game, not the main menu).
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class SceneTools
{
    /// <summary>The game's component types that --with names, not yet added to a scene.</summary>
    public static readonly List<string> With = new List<string>();

    /// <summary>Called at the end of a managed scene's builder, after its managers.</summary>
    public static void AddToScene(bool gameScene)
    {
        // ExceptionManager keeps itself across loads (DontDestroyOnLoad): the first scene that holds it
        // serves the later ones, as a scene played from the start would.
        if (Object.FindObjectOfType<ExceptionManager>() == null)
        {
            Placeholders.Add<ExceptionManager>(new GameObject(nameof(ExceptionManager), typeof(RectTransform)));
        }
        if (!gameScene)
        {
            return;
        }
        foreach (string name in With)
        {
            Type type = typeof(BaseManager).Assembly.GetType(name);
            if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("--with " + name + ": the game has no such component");
                continue;
            }
            Placeholders.Add(new GameObject(type.Name, typeof(RectTransform)), type);
        }
        With.Clear();
    }
}
