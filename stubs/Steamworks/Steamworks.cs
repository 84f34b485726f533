// Stand-in for Steamworks.NET: the platform is not rebuilt; achievements are kept in memory for
// the run and printed when set.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly HashSet<string> achieved = new HashSet<string>();
        static SteamUserStats() { Engine.resetHooks.Add(achieved.Clear); }
        public static bool SetAchievement(string name)
        {
            if (achieved.Add(name)) Engine.Print("[achievement] " + name);
            return true;
        }
        public static bool GetAchievement(string name, out bool done) { done = achieved.Contains(name); return true; }
        public static bool ClearAchievement(string name) => achieved.Remove(name);
        public static bool StoreStats() => true;
    }
}
