/*
 * Base for repeating hazards. Start launches a loop that first waits half an interval. It then
 * alternates between running the subclass's activation coroutine and waiting a freshly randomised
 * interval, counting cycles from 0. Subclasses define the activation and may use GetHazardDuration
 * to size their events.
 */
using UnityEngine;

public abstract class PeriodicHazard : BaseHazard
{
    [Tooltip("Average interval between the end of a hazard event, and the start of the next.")]
    public DiffFloat interval = new DiffFloat(8f, 3f);
    [Tooltip("Maximum deviation for the interval between events, as a ratio of the average interval. ")]
    public float intervalNoiseRatio = 0.5f;

    [Tooltip("Average duration of hazard events.")]
    public DiffFloat duration = new DiffFloat(3f, 8f);
    [Tooltip("Maximum deviation for the duration of an event, as a ratio of the average duration. ")]
    public float durationNoiseRatio = 0.5f;


    protected abstract System.Collections.IEnumerator HazardActivationCoroutine(int cycle);


    protected virtual void Start()
    {
        StartCoroutine(HazardCoroutine());
    }


    protected System.Collections.IEnumerator HazardCoroutine()
    {
        int cycle = 0;

        yield return new WaitForSeconds(GetHazardInterval() / 2f);

        while (true)
        {
            // Yielding the nested coroutine waits for it to finish, so each interval counts from
            // the end of the event.
            yield return HazardActivationCoroutine(cycle);
            yield return new WaitForSeconds(GetHazardInterval());

            cycle++;
        }
    }

    protected float GetHazardInterval()
    {
        // Interval 8 with a noise ratio of 0.5 gives a wait of 4 to 12 seconds.
        return interval * Random.Range(1f - intervalNoiseRatio, 1f + intervalNoiseRatio);
    }

    protected float GetHazardDuration()
    {
        return duration * Random.Range(1f - durationNoiseRatio, 1f + durationNoiseRatio);
    }
}
