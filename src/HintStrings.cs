/*
 * Hint text fields that stay null until they are assigned at run time.
 */
using UnityEngine;

public static class HintStrings {
    public static string Ride;
    public static string LowHeat;
    public static string Overheat;
}
