/*
 * Wraps Unity's console logging at three levels, prefixing each message with seconds since startup
 * to three decimals, such as 12.345.
 */
using UnityEngine;

public static class Log
{
    public static void Debug(string log)
    {
        UnityEngine.Debug.LogFormat("{0:F3}: {1}", Time.realtimeSinceStartup, log);
    }

	public static void Warn(string log)
	{
		UnityEngine.Debug.LogWarningFormat("{0:F3}: {1}", Time.realtimeSinceStartup, log);
	}

	public static void Err(string log)
	{
		UnityEngine.Debug.LogErrorFormat("{0:F3}: {1}", Time.realtimeSinceStartup, log);
	}
}
