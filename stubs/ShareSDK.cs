// Stand-in for the ShareSDK social sharing plug-in: the share view is printed, not shown, and
// answers Success unless the SHARE_RESULT setting says Fail or Cancel.
using System;
using System.Collections;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        Any
    }

    public enum ResponseState
    {
        Success,
        Fail,
        Cancel
    }

    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public static class ShareSDK
    {
        public static void setCallbackObjectName(string name)
        {
            Console.WriteLine("share: setCallbackObjectName(" + name + ")");
        }

        public static void open(string appKey)
        {
            Console.WriteLine("share: open(" + appKey + ")");
        }

        public static void showShareView(PlatformType platform, Hashtable content, ShareResultEvent resultHandler)
        {
            Console.WriteLine("share: showShareView " + platform);
            foreach (string key in new[] { "content", "image", "title", "type", "url" })
            {
                Console.WriteLine("share:   " + key + " = " + content[key]);
            }
            // A SHARE_RESULT that is unset or names no state leaves Success, the default; a number
            // such as 2 also parses, as Cancel.
            Enum.TryParse(Environment.GetEnvironmentVariable("SHARE_RESULT"), out ResponseState state);
            resultHandler(state, platform, content, new Hashtable(), true);
        }
    }
}
