// Stand-in for com.games.gp.sdks.ad.AdSDK, the Java ad side of the publisher SDK. Rewarded videos are
// always there and report watched; interstitials (and banners) have nothing to show. The answer of a show
// goes to the named callback object with UnitySendMessage "OnResult", as JSON {"result","code","cdTime"}
// (code 0: played, 6: no ad to show). showBanner answers false: no banner shown.
namespace AndroidJava
{
    [JavaClass("com.games.gp.sdks.ad.AdSDK")]
    public static class AdSDK
    {
        public const int TYPE_VIDEO = 1;
        public const string Watched = "{\"result\":true,\"code\":0,\"cdTime\":0}";
        public const string NothingShown = "{\"result\":false,\"code\":6,\"cdTime\":0}";

        /// <summary>How many videos were shown, interstitials and banners asked for (for the host).</summary>
        public static int videosShown, adsAsked, bannersAsked;

        public static bool hasAdType(int type) { return type == TYPE_VIDEO; }

        /// <summary>The positions that show a video, comma-separated: none configured.</summary>
        public static string getVideoDisplayPosInfo() { return ""; }

        public static void showVideo(int pos, string callbackName)
        {
            videosShown++;
            UnityPlayer.UnitySendMessage(callbackName, "OnResult", Watched);
        }

        public static void showAd(int pos, string callbackName)
        {
            adsAsked++;
            UnityPlayer.UnitySendMessage(callbackName, "OnResult", NothingShown);
        }

        public static bool showBanner(int pos, bool isTop)
        {
            bannersAsked++;
            return false;
        }
    }
}
