/*
 * Loops a character animation on the loading screen. Each cycle picks a random facing, height
 * offset and form, slides in to the start position, triggers a shapeshift, waits, and then slides
 * the same distance onward. Start records the base position and scale that every cycle works from.
 */
using System.Collections;
using UnityEngine;
using Utils.General;

public class LoadingScreenAnimation : MonoBehaviour
{
    public Animator animator;
    public float movementDistance = 15;
    public float movementDuration = 4;
    public float shapeshiftDuration = 0.4f;
    public float verticalNoise = 5;
    private Vector3 _baseScale;
    private bool _flip;
    private float _height;
    private Vector2 _offset;

    private const int CalsatiaForms = 6;
    private const string CalsatiaParameterName = "Calsatia";
    private const string ResetParameterName = "Reset";

    private void Start()
    {
        _offset = transform.position;
        _baseScale = transform.localScale;
        StartCoroutine(LoadingCoroutine());
    }

    private IEnumerator LoadingCoroutine()
    {
        while (true)
        {
            _flip = RandomUtils.Bool();
            transform.localScale = _baseScale.FlipIfNeeded(_flip);
            // The random height is kept for both halves of the cycle, so the character moves on a
            // straight horizontal line.
            _height = RandomUtils.Noise(verticalNoise);
            // Forms are picked from the range 0 to CalsatiaForms - 1; whether the upper bound can
            // come up depends on RandomUtils.Range.
            animator.SetInteger(CalsatiaParameterName, RandomUtils.Range(0, CalsatiaForms - 1));
            animator.SetTrigger(ResetParameterName);
            yield return MovementCoroutine(true);
            animator.SetTrigger("Shapeshift");
            yield return new WaitForSeconds(shapeshiftDuration);
            yield return MovementCoroutine(false);
        }
    }

    private IEnumerator MovementCoroutine(bool firstHalf)
    {
        yield return TimeUtils.TransitionCoroutine_Frame(
            x =>
            {
                // If the transition value runs from 0 to 1, the first half moves from
                // -movementDistance to 0 and the second from 0 to movementDistance; a flip mirrors
                // both. With a distance of 15, that is -15 to 0 and then 0 to 15.
                transform.position = _offset + new Vector2(
                    movementDistance * (firstHalf ? x - 1 : x) * (_flip ? -1 : 1), _height);
            }, movementDuration);
    }

    private void PlayStep(int step)
    {
    }

    private void PlayFlap()
    {
    }
}
