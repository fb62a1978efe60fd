using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using FENRETEC;
using JALNETRO;
using UCommonModule;

/// <summary>
/// The publisher SDK's facade that the game calls: init, server params, ads and payment. Payment goes through
/// Payment_GP, the account side through User_GP, ads through the Java ad class; answers come back on later
/// frames through callback objects the Java side finds by name.
/// </summary>
public static class GMGSDK
{
    const string AD_JAVA_CLASS = "com.games.gp.sdks.ad.AdSDK";

    private static IPayment mPayment;
    private static IUser mUser;
    private static AndroidJavaClass mAdJava;

    /// <summary>
    /// Keeps the game's callback, makes the SDK's "SDKLinkUI" object (kept across scenes) and inits the
    /// account and payment sides.
    /// </summary>
    public static void Init(SDKCallback callback)
    {
        JALDELIX.mInf = callback;

        GameObject linkObj = GameObject.Find("SDKLinkUI");
        if (linkObj == null)
        {
            linkObj = new GameObject("SDKLinkUI");
            UnityEngine.Object.DontDestroyOnLoad(linkObj);
        }
        if (linkObj.GetComponent<SDKLinkUI>() == null)
            linkObj.AddComponent<SDKLinkUI>();
        SDKCallbackInf callbackInf = linkObj.GetComponent<SDKCallbackInf>();
        if (callbackInf == null)
            callbackInf = linkObj.AddComponent<SDKCallbackInf>();

        mUser = new User_GP();
        mUser.doInit(callbackInf);

        getPayment();
    }

    public static void SendStartGameLog()
    {
        Debug.Log("GMGSDK: start game");
        if (mUser != null)
            mUser.sendFBEvent("start_game");
    }

    #region server params
    /// <summary>
    /// Remote config values; defaultValue before Init or when the server has none.
    /// </summary>
    public static int GetServerParamI(string paramKey, int defaultValue)
    {
        if (mUser == null)
            return defaultValue;
        return (int)mUser.getRemoteLongParam(paramKey, defaultValue);
    }

    public static string GetServerParamS(string paramKey, string defaultValue)
    {
        if (mUser == null)
            return defaultValue;
        return mUser.getRemoteStringParam(paramKey, defaultValue);
    }

    public static bool GetServerParamB(string paramKey, bool defaultValue)
    {
        if (mUser == null)
            return defaultValue;
        return mUser.getRemoteBooleanParam(paramKey, defaultValue);
    }

    /// <summary>
    /// Redeems a gift code; callback(answer, items) with items null when it was refused (or before Init).
    /// </summary>
    public static void GetCDKey(string cdkey, Action<string, List<GRewardItem>> callback)
    {
        if (mUser == null)
        {
            callback("", null);
            return;
        }
        mUser.getCDKey(cdkey, callback);
    }
    #endregion

    #region ads
    private static AndroidJavaClass getAdJava()
    {
        if (mAdJava == null)
            mAdJava = new AndroidJavaClass(AD_JAVA_CLASS);
        return mAdJava;
    }

    public static bool hasAdType(PushType type)
    {
        return getAdJava().CallStatic<bool>("hasAdType", (int)type);
    }

    /// <summary>
    /// The positions that show a video, as the server configures them (empty when none).
    /// </summary>
    public static List<int> getVideoDisplayPosInfo()
    {
        List<int> positions = new List<int>();
        string data = getAdJava().CallStatic<string>("getVideoDisplayPosInfo");
        if (string.IsNullOrEmpty(data))
            return positions;
        string[] parts = data.Split(',');
        for (int i = 0; i < parts.Length; ++i)
        {
            int pos;
            if (int.TryParse(parts[i], out pos))
                positions.Add(pos);
        }
        return positions;
    }

    /// <summary>
    /// A negative pos plays a rewarded video, any other pos an interstitial. callback(result, adType, code,
    /// cdTime) runs on a later frame, with result true when it was watched.
    /// </summary>
    public static void ShowAdAndVideo(int pos, Action<bool, PushType, AdPlayResultCode, int> callback)
    {
        PushType adType = pos < 0 ? PushType.VIDEO : PushType.AD;

        GameObject callObj = new GameObject("ShowAdAndVideo_Callback_" + DateTime.Now.Ticks);
        UnityEngine.Object.DontDestroyOnLoad(callObj);
        OnStringResult onResult = callObj.AddComponent<OnStringResult>();
        onResult.callback = (data) =>
        {
            Dictionary<string, object> dict = Json.Deserialize(data) as Dictionary<string, object>;
            bool result = dict != null && dict.ContainsKey("result") && true.Equals(dict["result"]);
            AdPlayResultCode code = (AdPlayResultCode)(dict != null && dict.ContainsKey("code") ? Convert.ToInt32(dict["code"]) : (int)AdPlayResultCode.CODE_NO_AD);
            int cdTime = dict != null && dict.ContainsKey("cdTime") ? Convert.ToInt32(dict["cdTime"]) : 0;
            if (callback != null)
                callback(result, adType, code, cdTime);
        };

        getAdJava().CallStatic(adType == PushType.VIDEO ? "showVideo" : "showAd", pos, callObj.name);
    }

    /// <summary>
    /// Shows a banner at the top or the bottom of the screen; false when the SDK has none to show.
    /// </summary>
    public static bool ShowBanner(int pos, bool isTop)
    {
        return getAdJava().CallStatic<bool>("showBanner", pos, isTop);
    }
    #endregion

    #region payment
    private static IPayment getPayment()
    {
        if (mPayment == null)
        {
            mPayment = new Payment_GP();
            mPayment.doInit();
        }
        return mPayment;
    }

    /// <summary>
    /// Charges the pay table's item chargeIndex; callback(true) once paid, callback(false) when it failed or
    /// the pay id is not in the table.
    /// </summary>
    public static void DoCharge(int chargeIndex, bool isBuyItem, int itemIdFor, int consumePath, Action<bool> callback)
    {
        GP_ChargeItem item = U3DPayConfig.GetPayItem(chargeIndex);
        if (item == null)
        {
            Debug.LogError("GMGSDK.DoCharge: no charge item " + chargeIndex);
            if (callback != null)
                callback(false);
            return;
        }
        getPayment().DoCharge(item, isBuyItem, itemIdFor, consumePath, callback);
    }

    /// <summary>
    /// The store's detail of pay id payId; when the store gives none, the pay table's price ("$ 0.99"), or ""
    /// for a pay id that is not in the table.
    /// </summary>
    public static SkuDetails getChargeDetailImmediate(int payId)
    {
        GP_ChargeItem item = U3DPayConfig.GetPayItem(payId);
        string data = getPayment().GetChargeDetailImmediate(item != null ? item.productId : payId.ToString());
        Dictionary<string, object> dict = string.IsNullOrEmpty(data) ? null : Json.Deserialize(data) as Dictionary<string, object>;
        if (dict == null || !dict.ContainsKey("price"))
        {
            dict = new Dictionary<string, object>();
            dict["price"] = item != null ? string.Format(CultureInfo.InvariantCulture, "$ {0}", item.chargeAmount) : "";
        }
        if (!dict.ContainsKey("chargeIndex"))
            dict["chargeIndex"] = payId;
        return new SkuDetails(dict);
    }
    #endregion
}
