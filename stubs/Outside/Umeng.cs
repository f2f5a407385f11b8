// Stand-in for the Umeng analytics SDK: no analytics server is reached; the session's events are
// recorded and printed.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static readonly List<string> Events = new List<string>();

        public static void onPause() { Report("onPause"); }
        public static void onResume() { Report("onResume"); }
        public static void onKillProcess() { Report("onKillProcess"); }

        static void Report(string strEvent)
        {
            Events.Add(strEvent);
            Host.Print("[umeng] " + strEvent);
        }
    }
}
