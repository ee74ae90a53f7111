// Stand-in for the Steamworks.NET binding, only the members SteamManager calls. It behaves as a machine with no
// Steam client running: the app is never restarted through Steam, Init fails, and achievements and stats are refused.
using System;
using System.Collections.Generic;
using System.Text;

namespace Steamworks {
    public struct AppId_t {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
        public static explicit operator AppId_t(uint value) { return new AppId_t(value); }
    }

    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

    // The binding's own version checks: this stand-in is always the version it was built for.
    public static class Packsize {
        public static bool Test() { return true; }
    }

    public static class DllCheck {
        public static bool Test() { return true; }
    }

    public static class SteamAPI {
        // Steam would relaunch the game through its client; with no client there is nothing to restart into.
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID) { return false; }

        // Init needs a running Steam client that owns the app; there is none here.
        public static bool Init() { return false; }

        public static void Shutdown() { }

        public static void RunCallbacks() { }
    }

    public static class SteamClient {
        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) { }
    }

    public static class SteamUserStats {
        // What the game asked Steam for, each refused (for the host's log and the tests).
        public static readonly List<string> refused = new List<string>();

        // Without an initialised Steam API every call is refused, as Steam refuses it.
        public static bool SetAchievement(string pchName) { return Refuse("SetAchievement(" + pchName + ")"); }

        public static bool StoreStats() { return Refuse("StoreStats()"); }

        static bool Refuse(string call) {
            refused.Add(call);
            Console.WriteLine("[Steam] " + call + " refused: no Steam client");
            return false;
        }
    }
}
