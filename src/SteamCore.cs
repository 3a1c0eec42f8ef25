/*
 * Wraps the Steamworks.NET API. The constructor runs the library's checks, may quit so Steam can
 * relaunch the app, and initializes the API. On success it installs a warning hook and a
 * stats-received callback. Update must be called regularly to pump callbacks. Achievement calls go
 * to SteamUserStats with the enum name as the id, and a successful stats request triggers a sync
 * in the achievement manager.
 */
using System.Text;
using Steamworks;
using UnityEngine;

public class SteamCore : ISteamCore {

    private bool _isInitialized = false;

    private SteamAPIWarningMessageHook_t _steamAPIWarningMessageHook;
    private Callback<UserStatsReceived_t> _getStatsCallback;

    public SteamCore() {
        // Failed checks are only logged and do not stop initialization.
        if (!Packsize.Test()) {
            Log.Err("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.");
        }

        if (!DllCheck.Test()) {
            Log.Err("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.");
        }

        try {
            // If Steamworks asks for a relaunch through the Steam client, this process quits and
            // the core stays uninitialized.
            if (SteamAPI.RestartAppIfNecessary(AppId_t.Invalid)) {
                Application.Quit();
                return;
            }
        } catch (System.DllNotFoundException e) {
            Log.Err("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e);
            Application.Quit();
            return;
        }

        _isInitialized = SteamAPI.Init();

        if (!_isInitialized) {
            Log.Err("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.");
            return;
        }

        // The delegate is kept in a field so it stays referenced while native code holds it.
        if (_steamAPIWarningMessageHook == null) {
            _steamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
            SteamClient.SetWarningMessageHook(_steamAPIWarningMessageHook);
        }

        // The stored callback fires during SteamAPI.RunCallbacks in Update.
        _getStatsCallback = Callback<UserStatsReceived_t>.Create(OnGetStats);
    }

    public string GetUserName() {
        return SteamFriends.GetPersonaName();
    }

    private void SteamAPIDebugTextHook(int nSeverity, StringBuilder pchDebugText) {
        Debug.LogWarning(pchDebugText);
    }

    public bool IsInitialized() {
        return _isInitialized;
    }

    public void Update() {
        if (_isInitialized) {
            SteamAPI.RunCallbacks();
        }
    }

    public bool GetAchievement(AchievementEnum achievement, out bool isSet) {
        return SteamUserStats.GetAchievement(achievement.ToString(), out isSet);
    }

    public bool SetAchievement(AchievementEnum achievement) {
        // Stats are stored only if setting succeeded, and the result is true only when both calls
        // succeed.
        return SteamUserStats.SetAchievement(achievement.ToString()) && SteamUserStats.StoreStats();
    }

    public bool ClearAchievement(AchievementEnum achievement) {
        return SteamUserStats.ClearAchievement(achievement.ToString());
    }

    public void Shutdown() {
        if (_isInitialized) {
            SteamAPI.Shutdown();
        }
    }

    public void StartAchievementSynchronization() {
        SteamUserStats.RequestCurrentStats();
    }

    private void OnGetStats(UserStatsReceived_t stats) {
        // A failed request is logged and leaves achievements unsynced.
        if (stats.m_eResult != EResult.k_EResultOK) {
            Log.Err("Could not retrieve stats: " + stats.m_eResult);
            return;
        }

        Managers.Achievements.SyncAchievements();
    }
}
