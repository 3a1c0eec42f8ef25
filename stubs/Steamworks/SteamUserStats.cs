// Stand-in for Steamworks.NET (Steamworks.SteamUserStats, SteamFriends): the signed-in user's
// achievements, kept in memory for the life of the process, and the user's name (the OS user's).
// Calls made while SteamAPI is not initialized fail, as the service would.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly HashSet<string> Achieved = new HashSet<string>();

        static SteamUserStats()
        {
            SteamAPI.ResetActions.Add(() => Achieved.Clear());
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            if (!SteamAPI.IsInitialized || string.IsNullOrEmpty(pchName))
                return false;
            pbAchieved = Achieved.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            if (!SteamAPI.IsInitialized || string.IsNullOrEmpty(pchName))
                return false;
            Achieved.Add(pchName);
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            if (!SteamAPI.IsInitialized || string.IsNullOrEmpty(pchName))
                return false;
            Achieved.Remove(pchName);
            return true;
        }

        /// <summary>Achievements are kept as soon as they are set, so storing only checks that the service is up.</summary>
        public static bool StoreStats()
        {
            return SteamAPI.IsInitialized;
        }

        /// <summary>Answered by a UserStatsReceived_t callback at the next SteamAPI.RunCallbacks.</summary>
        public static bool RequestCurrentStats()
        {
            if (!SteamAPI.IsInitialized)
                return false;
            SteamAPI.Post(new UserStatsReceived_t { m_nGameID = 0, m_eResult = EResult.k_EResultOK });
            return true;
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return Environment.UserName;
        }
    }
}
