/*
 * Persistent manager that owns at most one initialized Steam core per session and wraps it in
 * null-safe calls. Initialize creates the core unless a DebugManager disables Steam, then starts
 * achievement synchronization. Afterwards each call returns a default (false or an empty name)
 * when no core exists. Update pumps Steam callbacks and OnDestroy shuts the core down.
 */
using UnityEngine;

public class SteamManager : BasePersistentManager {

    /// <summary>
    /// Static, so the flag outlives this instance. Initializing again after a success throws.
    /// </summary>
    private static bool EverInitialized;

    private ISteamCore _core;

    public bool IsAvailable() {
        if (_core == null) {
            return false;
        }
        return _core.IsInitialized();
    }

    protected override void Initialize() {
        base.Initialize();

        if (EverInitialized) {
            throw new System.Exception("Tried to Initialize the SteamAPI twice in one session!");
        }

        DebugManager debugManager = (DebugManager)FindObjectOfType(typeof(DebugManager));
        // If no DebugManager is found, Steam is enabled.
        if (debugManager == null || debugManager.ShouldEnableSteam()) {
            _core = CreateCore();
            // CreateCore returns null on failure, in which case this call does nothing.
            StartAchievementSynchronization();
        } else {
            _core = null;
            Log.Debug("Steam core disabled (executing from editor).");
        }

        // Only a working core sets the flag, so a failed attempt does not block a later one.
        if (_core != null && _core.IsInitialized()) {
            EverInitialized = true;
        }
    }

    public static ISteamCore CreateCore() {
        ISteamCore core = null;
        core = new SteamCore();
        // An uninitialized core is dropped, so callers only ever see null or a working core.
        if (!core.IsInitialized()) {
            Log.Debug("Could not initialize Steam core.");
            core = null;
        }

        if (core != null) {
            Log.Debug("Steam core enabled (executing from standalone executable or enabled in editor).");
        }

        return core;
    }

    private ISteamCore GetCore() {
        return _core;
    }

    // This should only ever be called once per frame.
    private void Update() {
        if (_core != null) {
            _core.Update();
        }
    }

    private void OnDestroy() {
        if (_core != null) {
            _core.Shutdown();
        }
    }

    public string GetUserName() {
        if (_core == null) {
            return string.Empty;
        }
        return _core.GetUserName();
    }

    public bool SetAchievement(AchievementEnum achievement) {
        if (_core == null) {
            return false;
        }
        return _core.SetAchievement(achievement);
    }

    public bool ClearAchievement(AchievementEnum achievement) {
        if (_core == null) {
            return false;
        }
        return _core.ClearAchievement(achievement);
    }

    public bool GetAchievement(AchievementEnum achievement, out bool isSet) {
        // The out parameter must be assigned before the early return.
        isSet = false;

        if (_core == null) {
            return false;
        }
        return _core.GetAchievement(achievement, out isSet);
    }

    public void StartAchievementSynchronization() {
        if (_core != null) {
            _core.StartAchievementSynchronization();
        }
    }
}
