// Stand-in for Steamworks.NET (Steamworks.SteamAPI, SteamClient, Packsize, DllCheck): the service
// as if the client were running on this machine. Nothing leaves the process: Init succeeds,
// no restart is ever needed, and RunCallbacks delivers the answers queued since the last call.
// EngineLoop.Reset (a new session for the tests) shuts it down and forgets callbacks and achievements.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamAPI
    {
        static readonly Queue<Action> DueCallbacks = new Queue<Action>();
        internal static readonly List<Action> ResetActions = new List<Action>();

        static SteamAPI()
        {
            EngineLoop.OnReset += Reset;
        }

        static void Reset()
        {
            Shutdown();
            foreach (Action reset in ResetActions)
                reset();
            SteamClient.SetWarningMessageHook(null);
        }

        internal static bool IsInitialized { get; private set; }

        /// <summary>No relaunch through the client is needed.</summary>
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
        {
            return false;
        }

        public static bool Init()
        {
            IsInitialized = true;
            return true;
        }

        public static void Shutdown()
        {
            IsInitialized = false;
            DueCallbacks.Clear();
        }

        /// <summary>Delivers the callbacks that were due when the call began.</summary>
        public static void RunCallbacks()
        {
            if (!IsInitialized)
                return;
            int count = DueCallbacks.Count;
            for (int i = 0; i < count && DueCallbacks.Count > 0; i++)
                DueCallbacks.Dequeue()();
        }

        internal static void Post<T>(T data)
        {
            DueCallbacks.Enqueue(() => Callback<T>.Dispatch(data));
        }
    }

    public static class SteamClient
    {
        internal static SteamAPIWarningMessageHook_t WarningMessageHook { get; private set; }

        /// <summary>Keeps the hook; the stand-in has no warnings to send it.</summary>
        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction)
        {
            WarningMessageHook = pFunction;
        }
    }

    public static class Packsize
    {
        public static bool Test()
        {
            return true;
        }
    }

    public static class DllCheck
    {
        public static bool Test()
        {
            return true;
        }
    }
}
