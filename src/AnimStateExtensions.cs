/*
 * Treats both Stopped and Cancelled animation states as stopped.
 */
using UnityEngine;

public static class AnimStateExtensions
{
    public static bool IsStopped(this AnimState state)
    {
        return state == AnimState.Stopped || state == AnimState.Cancelled;
    }
}
