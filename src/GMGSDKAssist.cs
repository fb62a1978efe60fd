/*
 * Static helpers that front GMGSDK for the rest of the game: InitSDK registers an Impy_GMGSSDK
 * callback object, the getServerParams extensions read typed server parameters, and ShowAdAndVideo
 * plays an ad or video. Server-parameter reads and ad requests go through only when
 * GoogleSymble.isGoogle is true. ShowAdAndVideo mutes sound and music through
 * PlayerPrefsController before calling the SDK and saves the earlier settings in ADMgr's static
 * fields. The SDK's result callback then restores those settings and sets ADMgr.CurState back to
 * Idle.
 */
using System.Collections.Generic;
public static class GMGSDKAssist 
{
    public static void InitSDK()
    {
        // The SDK gets the callback object it uses for user data, server data and UI requests, and
        // the start-game log is sent right after.
        GMGSDK.Init(new Impy_GMGSSDK());
        GMGSDK.SendStartGameLog ();
    }

    public static void PreInit()
    {
        
    }

    /// <summary>
    /// The dictionary receiver is never read; it only lets the call be written on a dictionary.
    /// When isGoogle is false the result is 0, not defaultValue, and the string and bool overloads
    /// give an empty string and false in the same case.
    /// </summary>
    public static int getServerParams(this Dictionary<string, object> instance, string paramKey, int defaultValue)
    {
        if (GoogleSymble.isGoogle)
        {
            return GMGSDK.GetServerParamI(paramKey, defaultValue);
        }
        return 0;
    }

    public static string getServerParams(this Dictionary<string, object> instance, string paramKey, string defaultValue)
    {
        if (GoogleSymble.isGoogle)
        {
            return GMGSDK.GetServerParamS(paramKey, defaultValue);
        }
        return "";
    }

    public static bool getServerParams (this Dictionary<string, object> instance, string paramKey, bool defaultValue)
	{
        if (GoogleSymble.isGoogle)
        {
            return GMGSDK.GetServerParamB(paramKey, defaultValue);
        }
        return false;
    }

    public static bool HasAD()
    {
        return GMGSDK.hasAdType(PushType.AD);
    }

    public static List<int> GetVideoDisplayPosInfo()
    {
        return GMGSDK.getVideoDisplayPosInfo();
    }


    public static void ShowAdAndVideo(int pos, System.Action successCallback, string successTostText = "")
    {
        if (!GoogleSymble.isGoogle)
        {
            return;
        }

        // The settings are saved before muting so the callback can tell which channels to switch
        // back on; a channel that was already off stays off afterwards.
        ADMgr.isSfxBeforeAD = PlayerPrefsController.isSfx;
        ADMgr.isMusicBeforeAD = PlayerPrefsController.isMusic;
        if(ADMgr.isSfxBeforeAD)
        {
            PlayerPrefsController.isSfx = false;
        }
        if (ADMgr.isMusicBeforeAD)
        {
            PlayerPrefsController.isMusic = false;
        }

        GMGSDK.ShowAdAndVideo(pos, (result, adType, code, cdTime) =>
        {
            // A negative pos is logged as a video request and any other value as an ad, so pos -1
            // logs "PlayVideo : ". The cast to ADPos is used only to print the position in the
            // log.
            string logPrefix = pos < 0 ? "PlayVideo : " : "PlayAd : ";
            UnityEngine.Debug.Log(logPrefix + "pos : " + pos + ", page: " + (ADPos)pos + ", result : " + result + ", adType : " + adType + ", code : " + code + ", cdTime : " + cdTime);
            if (result)
            {
                if (successCallback != null)
                {
                    UnityEngine.Debug.LogError("AD SuccessCallback!");
                    successCallback();
                    // Clearing the captured callback keeps a second successful result for this
                    // request from running the reward again.
                    successCallback = null;
                }
            }
            else
            {
                // Playing and cooldown codes are accepted without any logging; only other failure
                // codes are logged, split by ad type.
                if (code == AdPlayResultCode.CODE_PLAYING)
                {
                }
                else if (code == AdPlayResultCode.CODE_AD_CD)
                {
                }
                else if (code == AdPlayResultCode.CODE_AD_GOLDEN_CD)
                {
                }
                else if (code == AdPlayResultCode.CODE_AD_GLOBAL_CD)
                {
				}
				else if (code == AdPlayResultCode.CODE_VIDEO_GLOBAL_CD)
				{
				}
                else
                {
                    if (adType == PushType.VIDEO)
                        UnityEngine.Debug.LogError("VideoPlayFail--->" + code.ToString());

                    else if (adType == PushType.AD)
                        UnityEngine.Debug.LogError("ADPlayFail--->" + code.ToString());
                }
            }

            // Restoring runs after both success and failure, so sound returns after any reported
            // result; restoring music also sets the MusicController volume to 1 when an instance
            // exists.
            if (ADMgr.isSfxBeforeAD)
            {
                PlayerPrefsController.isSfx = true;
            }
            if (ADMgr.isMusicBeforeAD)
            {
                PlayerPrefsController.isMusic = true;
                if (MusicController.instance != null)
                    MusicController.instance.SetAudioSourceVolume(1f);
            }
            ADMgr.CurState = ADState.Idle;
        });
    }
}
