/*
 * Stalls the main thread with a busy loop of logarithm and power calls once Time.time passes
 * firstFreeze, then again every freezeEvery seconds.
 */
using UnityEngine;

public class FrameDropper : SafeBehaviour
{
    private int CyclesPerSecond = 10000000;

    public int freezeSeconds;
    public float firstFreeze;
    public float freezeEvery;
    private float _nextFreeze;

    private void Start()
    {
        _nextFreeze = Time.time + firstFreeze;
    }

    private void Update()
    {
        if (Time.time > _nextFreeze)
        {
            float dummyForCycles = 0.5f;
            for (int index = 0; index < freezeSeconds * CyclesPerSecond; index++)
            {
                dummyForCycles = Mathf.Log10(dummyForCycles);
                dummyForCycles = Mathf.Pow(10, dummyForCycles);
            }

            // With freezeEvery at zero or less the next time is never moved forward, so the stall
            // repeats on every frame.
            if (freezeEvery > 0)
            {
                _nextFreeze = Time.time + freezeEvery;
            }
        }
    }
}
