/*
 * Plays a clip in response to animation events. PlaySound plays it once, and StartSound starts a
 * loop that repeats every playInterval seconds. StopSound, or a Cancelled or Stopped animation
 * state, ends that loop. While the animation is paused the loop keeps its timing but skips
 * playing.
 */
using System.Collections;
using UnityEngine;

public class SoundAnimEventHandler : SafeBehaviour
{
    [Tooltip("Sound to play.")]
    public AudioClip sound;
    [Tooltip("In continuous play mode, interval between two consecutive sounds.")]
    public float playInterval;

    private bool _paused;
    private bool _ended;

    private AudioManager _audioManager;
    private Coroutine _soundCoroutine;

    protected override void Initialize()
    {
        base.Initialize();
        _audioManager = Managers.Audio;
        GetComponentInParent<AnimationEventRelay>().onAnimationEvent += OnAnimationEvent;
        GetComponentInParent<AnimationController>().stateChanged += OnStateChanged;
    }

    public void OnAnimationEvent(AnimationEventEnum action, AnimEventParams parameters)
    {
        switch (action)
        {
            case AnimationEventEnum.PlaySound:
                _audioManager.Play(sound, gameObject);
                break;
            case AnimationEventEnum.StartSound:
                // Restarting replaces any running loop, so only one loop repeats at a time.
                if (_soundCoroutine != null)
                {
                    StopCoroutine(_soundCoroutine);
                }
                _soundCoroutine = StartCoroutine(PlaySoundsCoroutine());
                break;
            case AnimationEventEnum.StopSound:
                _ended = true;
                break;
        }
    }

    private IEnumerator PlaySoundsCoroutine()
    {
        var wait = new WaitForSeconds(playInterval);
        // The flag is reset here, so an end signalled before StartSound does not stop the new
        // loop.
        _ended = false;
        while(!_ended)
        {
            // The clip plays before the wait, so the first sound is immediate; an end is noticed
            // at the next wake-up, so with interval 0.5 a stop at 0.2 takes effect at 0.5 with no
            // further sound.
            if (!_paused)
            {
                _audioManager.Play(sound, gameObject);
            }
            yield return wait;
        }
    }

    public void OnStateChanged(AnimState oldState, AnimState newState)
    {
        if (_ended)
        {
            return;
        }
        switch (newState)
        {
            case AnimState.Pause:
                _paused = true;
                break;
            case AnimState.Play:
                _paused = false;
                break;
            case AnimState.Cancelled:
                _ended = true;
                break;
            case AnimState.Stopped:
                _ended = true;
                break;
        }
    }
}
