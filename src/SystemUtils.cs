using UnityEngine;

public static class SystemUtils {
    public static Vector2i GetResolution() {
        return new Vector2i(Screen.width, Screen.height);
    }

    /// <summary>
    /// Platform queries are fixed: never a Switch, always standalone.
    /// </summary>
    public static bool IsSwitch() {
        return false;
    }

    public static bool IsStandAlone() {
        return true;
    }
}
