// Stand-in for the Steamworks.NET bindings (Steamworks): the Steam client in this process; call results are delivered by RunCallbacks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public static class SteamAPI
    {
        static ulong lastCall;
        // Completed calls whose results have not been delivered yet, and the CallResults waiting on them.
        static readonly Dictionary<ulong, object> results = new Dictionary<ulong, object>();
        static readonly Dictionary<ulong, Action<object>> waiting = new Dictionary<ulong, Action<object>>();

        /// <summary>
        /// This stub always reports success, whereas the Steamworks Init returns false when the
        /// Steam client is not running or the game's app id cannot be found.
        /// </summary>
        public static bool Init()
        {
            Console.WriteLine("Steam: signed in as " + SteamFriends.GetPersonaName());
            return true;
        }

        public static void RunCallbacks()
        {
            foreach (ulong call in waiting.Keys.Where(results.ContainsKey).OrderBy(c => c).ToList())
            {
                Action<object> deliver = waiting[call];
                object result = results[call];
                waiting.Remove(call);
                results.Remove(call);
                deliver(result);
            }
        }

        public static void Shutdown() { Console.WriteLine("Steam: shut down"); }

        internal static SteamAPICall_t Complete(object result)
        {
            results[++lastCall] = result;
            return new SteamAPICall_t(lastCall);
        }

        internal static void Wait(SteamAPICall_t call, Action<object> deliver) { waiting[call.m_SteamAPICall] = deliver; }

        internal static void Drop(SteamAPICall_t call)
        {
            waiting.Remove(call.m_SteamAPICall);
            results.Remove(call.m_SteamAPICall);
        }
    }

    public sealed class CallResult<T>
    {
        Action<T, bool> func;
        SteamAPICall_t call;
        bool pending;

        public static CallResult<T> Create(Action<T, bool> func = null) { return new CallResult<T> { func = func }; }

        public void Set(SteamAPICall_t hAPICall, Action<T, bool> func = null)
        {
            if (func != null) this.func = func;
            Cancel();
            call = hAPICall;
            pending = true;
            SteamAPI.Wait(call, r => { pending = false; if (this.func != null) this.func((T)r, false); });
        }

        public void Cancel()
        {
            if (pending) SteamAPI.Drop(call);
            pending = false;
        }
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
    }

    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong value) { m_SteamID = value; }
    }

    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
    }

    public struct CGameID
    {
        public ulong m_GameID;
        public CGameID(AppId_t appId) { m_GameID = appId.m_AppId; }
    }

    public enum EResult { k_EResultOK = 1, k_EResultFail = 2 }

    public static class SteamUtils
    {
        // The Steam client tells a game it starts its id in the environment variable SteamAppId.
        public static AppId_t GetAppID()
        {
            uint id;
            uint.TryParse(Environment.GetEnvironmentVariable("SteamAppId"), out id);
            return new AppId_t(id);
        }
    }

    public static class SteamFriends
    {
        internal static readonly CSteamID LocalUser = new CSteamID(76561197960265729UL);

        /// <summary>
        /// This stub gives the operating system's user name, whereas Steam gives the user's Steam
        /// persona name.
        /// </summary>
        public static string GetPersonaName() { return Environment.UserName; }

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            return steamIDFriend.m_SteamID == LocalUser.m_SteamID ? GetPersonaName() : string.Empty;
        }

        /// <summary>
        /// This stub only writes the dialog name to the console, whereas Steam opens its in-game
        /// overlay.
        /// </summary>
        public static void ActivateGameOverlay(string pchDialog) { Console.WriteLine("Steam overlay: " + pchDialog); }

        public static void ActivateGameOverlayToWebPage(string pchURL) { Console.WriteLine("Steam overlay: web page " + pchURL); }
    }
}
