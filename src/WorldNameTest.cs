using UnityEngine;

/// <summary>
/// Generates a set of world names, logging it in the debug console.
/// </summary>
public class WorldNameTest : SafeBehaviour
{
    /// <summary>
    /// At 0 the log has only its header.
    /// </summary>
    public int worldCount = 0;

    // Use this for initialization
    void Start()
    {
        string result = "World Names:\n";
        for (int i = 0; i < worldCount; i++)
        {
            // Names are always generated for the Eden world type.
            result += WorldNameGenerator.GeneratePlanetName(WorldType.Eden) + "\n";
        }

        Debug.Log(result);
    }
}
