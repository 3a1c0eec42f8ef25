using UnityEngine;

// Optional parameters of an animation event
public class AnimEventParams
{
    // Integer extension parameter
    public int intParam = 0;

    // Boolean extension parameter
    public bool boolParam = false;

    // Clears all parameters back to their base values
    public void Clear()
    {
        // Both fields go back to their defaults so that a value set for one event does not leak
        // into the next.
        intParam = 0;
        boolParam = false;
    }
}
