/*
 * Scanlines are reported only for the Full CRT mode.
 */
using UnityEngine;

public static class CRTModeEnumExtensions
{
    public static bool HasScanlines(this CRTModeEnum mode)
    {
        return mode == CRTModeEnum.Full;
    }
}
