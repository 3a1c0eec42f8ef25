// Stand-in for Steamworks.NET (Steamworks.AppId_t, EResult, UserStatsReceived_t,
// SteamAPIWarningMessageHook_t): the plain value types of the sign-in and achievements service.
using System.Text;

namespace Steamworks
{
    public struct AppId_t
    {
        public static readonly AppId_t Invalid = new AppId_t(0u);

        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public override string ToString()
        {
            return m_AppId.ToString();
        }
    }

    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFail = 2
    }

    /// <summary>Answer to SteamUserStats.RequestCurrentStats.</summary>
    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);
}
