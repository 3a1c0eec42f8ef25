/*
 * Unpauses all audio and sets the global listener volume on start.
 */
using UnityEngine;

public class VolumeAdjust : SafeBehaviour
{
    [Range(0f,1f)]
    public float volume;
    
    private void Start()
    {
        AudioListener.pause = false;
        AudioListener.volume = volume;
    }
}
