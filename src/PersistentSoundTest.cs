/*
 * Plays the beat sound on this object and waits two seconds. It then plays the sound again with a
 * different set of flags, waits two more seconds and loads the Map scene.
 */
using UnityEngine;
using System.Collections;

public class PersistentSoundTest : SafeBehaviour
{
    void Start()
    {
        StartCoroutine(PersistentSoundTestCoroutine());
    }

    private IEnumerator PersistentSoundTestCoroutine()
    {
        Managers.Audio.Play(Managers.Audio.beatSound, gameObject);
        yield return new WaitForSeconds(2);
        Managers.Audio.Play(Managers.Audio.beatSound, gameObject, true, false, 1f, true, false, false, true);
        yield return new WaitForSeconds(2);
        Managers.GameFlow.ToNextScene("Map");
    }
}
