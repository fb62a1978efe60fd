// Stand-in for com.games.gp.sdks.account.GPSDK, the Java account side of the publisher SDK (sign-in,
// Facebook, mail, ranks, CD keys, Firebase remote config, analytics, toasts). Not signed in: empty answers;
// CD keys are always refused; remote config returns the defaults passed in; events and toasts are only logged.
// Answers that Java sends back go with UnitySendMessage: to the object named in initAPI, or to the callback
// object named in the call ("OnResult").
using UnityEngine;

namespace AndroidJava
{
    [JavaClass("com.games.gp.sdks.account.GPSDK")]
    public static class GPSDK
    {
        /// <summary>What CD-key redemption answers: refused, no items.</summary>
        public const string CDKeyRefused = "{\"result\":false,\"msg\":\"invalid code\",\"items\":[]}";

        /// <summary>The object initAPI named for the answers (null before it ran).</summary>
        public static string callbackObjectName;

        public static void initAPI(Activity activity, bool isHorizontal, object getter, string callbackObjectName)
        {
            GPSDK.callbackObjectName = callbackObjectName;
        }

        public static string getNickName() { return ""; }
        public static string getUid() { return ""; }
        public static string getChannelId() { return ""; }
        public static string getCountryCode() { return ""; }

        public static void updateUserInfo(string phone, string nickname, string methodName) { ToInit(methodName, ""); }

        public static void getCDKey(string cdkey) { ToInit("OnGotServerData", CDKeyRefused); }
        public static void getCDKeyWithCallback(string cdkey, string callbackName) { OnResult(callbackName, CDKeyRefused); }

        public static void getAdPage() { }
        public static void showMailDialog() { }
        public static int getNeverReadMailNum() { return 0; }
        public static void getAllMailListT(string callbackName) { OnResult(callbackName, ""); }
        public static string gethelpstr() { return ""; }
        public static string getaboutstr() { return ""; }

        public static void jumpToFBPage(string url) { }
        public static void sendGameRequest(string callbackName, string message) { OnResult(callbackName, ""); }
        public static void shareFBWithCallback(string callbackName, bool isAutoCallback, string sharePath) { OnResult(callbackName, "false"); }
        public static bool isInstallFB() { return false; }
        public static void showActivityDialog() { }
        public static void jumpToGP() { }
        public static void sendJoinGroupPageShow() { }
        public static void exitGame() { Debug.Log("[GPSDK] exitGame"); }

        public static void uploadRankScoreT(int score, string methodName) { ToInit(methodName, ""); }
        public static void getRanksDataT(string methodName) { ToInit(methodName, ""); }

        public static string getRemoteStringParam(string key, string defaultVal) { return defaultVal; }
        public static bool getRemoteBooleanParam(string key, bool defaultVal) { return defaultVal; }
        public static long getRemoteLongParam(string key, long defaultVal) { return defaultVal; }
        public static double getRemoteDoubleParam(string key, double defaultVal) { return defaultVal; }

        public static void getDynamicChargeConfig(string callbackName)
        {
            if (!string.IsNullOrEmpty(callbackName)) OnResult(callbackName, "");
        }

        public static void sendFBEvent(string eventName, string jsonParams) { Debug.Log("[GPSDK] event " + eventName + " " + jsonParams); }
        public static void sendFBValueEvent(string eventName, double value) { Debug.Log("[GPSDK] event " + eventName + " " + value); }

        public static void showToastT(string msg) { Debug.Log("[GPSDK] toast: " + msg); }
        public static void showTestToast(string msg) { Debug.Log("[GPSDK] test toast: " + msg); }
        public static void showDialog(string msg) { Debug.Log("[GPSDK] dialog: " + msg); }

        static void ToInit(string methodName, string message)
        {
            if (callbackObjectName != null) UnityPlayer.UnitySendMessage(callbackObjectName, methodName, message);
        }

        static void OnResult(string callbackName, string message) { UnityPlayer.UnitySendMessage(callbackName, "OnResult", message); }
    }
}
