/*
 * Coroutine timing helpers built on Unity yield instructions. They cover a time-stopped check on
 * timeScale, an interruptible wait, and actions delayed by seconds, frames or fixed updates. They
 * also include transitions that feed a 0-to-1 progress value to a callback, plus an endless
 * back-and-forth saw built from two of those transitions. Each one returns an IEnumerator, which
 * does nothing until it is started as a coroutine.
 */
using System.Collections;
using System;
using UnityEngine;

public static class TimeUtils {

    private const float DefaultTimeStep = 0.1f;
    public delegate bool BoolDelegate();

    public static bool IsTimeStopped() {
        return Time.timeScale==0;
    }

    public static IEnumerator InterruptibleWait(float waitTime, BoolDelegate shouldInterrupt, float step = 0) {
        YieldInstruction wait;
        if(step > 0){
            wait = new WaitForSeconds(step);
        }
        else{
            wait = new WaitForEndOfFrame();
        }
        float remaining = waitTime;
        // With step > 0, it waits in chunks and ends with one shorter wait for the remainder. For
        // example, waitTime 1 and step 0.3 wait 0.3 three times, then wait the remaining 0.1 and
        // stop. With step 0 it waits a frame at a time, subtracting deltaTime. The interrupt check
        // follows each full wait but not the final partial one.
        while(remaining > 0) {
            if(remaining < step) {
                yield return new WaitForSeconds(remaining);
                break;
            }
            yield return wait;
            remaining -= step>0? step : Time.deltaTime;
            if(shouldInterrupt()) { break; }
        }
    }

    public static IEnumerator DoAfterSeconds(Action action, float time, bool unscaledTime = false) {
        // When unscaledTime is set, the wait goes through Managers.Time's realtime wait. Otherwise
        // WaitForSeconds follows timeScale, so the action keeps waiting while time is stopped.
        if(unscaledTime) { yield return Managers.Time.WaitForSecondsRealtime(time); }
        else { yield return new WaitForSeconds(time); }
        action();
    }

    public static IEnumerator DoAfterFrames(Action action, int frames) {
        var wait = new WaitForEndOfFrame();
        // With frames 0, the action runs on the coroutine's first step, with no wait.
        for(int i = 0; i < frames; i++) {
            yield return wait;
        }
        action();
    }

    public static IEnumerator DoAfterFixedUpdates(Action action, int updates) {
        var wait = new WaitForFixedUpdate();
        for(int i = 0; i < updates; i++) {
            yield return wait;
        }
        action();
    }

    public delegate void TransitionDelegate(float value);
    public static IEnumerator TransitionCoroutine_TimeStep(TransitionDelegate action, float duration, bool realTime = false, float timeStep = DefaultTimeStep) {
        object wait = realTime ? (object)new WaitForSecondsRealtime(timeStep) : new WaitForSeconds(timeStep);
        // The action is called with f rising by timeStep/duration and then always with exactly 1.
        // For example, duration 0.5 and step 0.1 give about 0, 0.2, 0.4, 0.6, 0.8, then 1. Float
        // accumulation can leave the last f just under 1, which adds one extra call.
        float step = timeStep/duration;
        for(float f = 0; f < 1; f += step) {
            action(f);
            yield return wait;
        }
        action(1);
    }
    public static IEnumerator TransitionCoroutine_Frame(TransitionDelegate action, float duration, bool realTime = false) {
        object wait = realTime ? (object)new WaitForEndOfFrame() : new WaitForSeconds(0f);
        float startTime = GetTime(realTime);
        float progress = 0;
        while(progress < 1) {
            action(progress);
            yield return wait;
            // Progress is computed from elapsed clock time rather than a counter, so it follows
            // uneven frame lengths. If progress overshoots, the final call is still action(1).
            progress = (GetTime(realTime) - startTime)/duration;
        }
        action(1);
    }
    public static IEnumerator SawCoroutine(TransitionDelegate action, float period, bool realTime = false, float step = DefaultTimeStep) {
        float halfPeriod = period*0.5f;
        while(true) {
            // Yielding a nested IEnumerator runs it to completion inside this coroutine. The
            // second half passes 1 - x, so values climb from 0 to 1 and fall back to 0, repeating
            // until the coroutine is stopped.
            yield return TransitionCoroutine_TimeStep(action, halfPeriod, realTime, step);
            yield return TransitionCoroutine_TimeStep(x => action(1 - x), halfPeriod, realTime, step);
        }
    }
    private static float GetTime(bool realTime) { return realTime ? Time.realtimeSinceStartup : Time.time; }
}
