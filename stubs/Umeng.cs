// Stand-in for the Umeng analytics SDK: each call is printed as "umeng: <call>(<args>)" instead
// of being sent. Online parameters come from UMENG_<key> settings once UpdateOnlineConfig ran.
using System;

namespace Umeng
{
    public static class Analytics
    {
        public static string AppKey;
        public static string ChannelId;
        static bool online;

        internal static void Print(string call, params string[] args)
        {
            Console.WriteLine("umeng: " + call + "(" + string.Join(", ", args) + ")");
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            AppKey = appKey;
            ChannelId = channelId;
            Print("StartWithAppKeyAndChannelId", appKey, channelId);
        }

        public static void onResume(string appKey, string channelId)
        {
            Print("onResume", appKey, channelId);
        }

        public static void onPause()
        {
            Print("onPause");
        }

        public static void onKillProcess()
        {
            Print("onKillProcess");
        }

        public static void UpdateOnlineConfig()
        {
            online = true;
            Print("UpdateOnlineConfig");
        }

        public static string GetConfigParamForKey(string key)
        {
            // An unset UMENG_ variable also gives null, the same as before UpdateOnlineConfig, so
            // callers cannot tell the two apart.
            return online ? Environment.GetEnvironmentVariable("UMENG_" + key) : null;
        }

        public static void Event(string eventId)
        {
            Print("Event", eventId);
        }
    }

    public static class GA
    {
        public static void StartLevel(string level)
        {
            Analytics.Print("GA.StartLevel", level);
        }

        public static void FinishLevel(string level)
        {
            Analytics.Print("GA.FinishLevel", level);
        }

        public static void FailLevel(string level)
        {
            Analytics.Print("GA.FailLevel", level);
        }
    }
}
