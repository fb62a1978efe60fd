using UnityEngine;

/// <summary>
/// Ads: interstitials, banners and rewarded videos, played by the publisher SDK (through ADMgr and GMGSDK).
/// VIP players ("vipUser", set by the debug console) and players who bought the removal of ads
/// ("IsRemoveADs", set by PaymentSDK) get none.
/// </summary>
public class StationEngineAds : AbstractStationEngineComponent
{
    public const string VIP_KEY = "vipUser";
    public const string REMOVE_ADS_KEY = "IsRemoveADs";

    void Awake()
    {
        StationInjector.the.SetObject<StationEngineAds>(this);
    }

    void Start()
    {
        SetInitialized();
    }

    private bool IsAdsFree()
    {
        return PlayerPrefs.GetInt(VIP_KEY) == 1 || PlayerPrefs.GetInt(REMOVE_ADS_KEY) == 1;
    }

    public bool IsEnableBanners()
    {
        return !IsAdsFree();
    }

    public bool IsEnableInterstitials()
    {
        return !IsAdsFree();
    }

    public bool IsEnableVideoRewards()
    {
        return !IsAdsFree();
    }

    /// <summary>
    /// Whether an interstitial can be shown now: ads are on and the SDK has one.
    /// </summary>
    public bool CheckInterstitial()
    {
        return IsEnableInterstitials() && GMGSDK.hasAdType(PushType.AD);
    }

    public bool CheckVideoReward()
    {
        return IsEnableVideoRewards() && GMGSDK.hasAdType(PushType.VIDEO);
    }

    public void ShowInterstitial(StationEngineFirebase.AnalyticsAdsPosition position)
    {
        if (!IsEnableInterstitials())
        {
            Debug.Log("No interstitial at " + position + ": ads are off for this player");
            return;
        }
        // The SDK plays an interstitial for a position >= 0.
        ADMgr.ShowAdAndVideo((ADPos)(int)position, () => Debug.Log("Interstitial shown at " + position));
    }

    public void ShowVideoReward(StationEngineFirebase.AnalyticsAdsPosition position)
    {
        if (!IsEnableVideoRewards())
        {
            Debug.Log("No video reward at " + position + ": ads are off for this player");
            return;
        }
        // The SDK plays a rewarded video for a negative position.
        ADMgr.ShowAdAndVideo((ADPos)(-1 - (int)position), () => Debug.Log("Video reward watched at " + position));
    }

    public void ShowBanner(StationEngineFirebase.AnalyticsAdsPosition position, AdsBannerPosition bannerPosition)
    {
        if (!IsEnableBanners())
        {
            Debug.Log("No banner at " + position + ": ads are off for this player");
            return;
        }
        bool shown = GMGSDK.ShowBanner((int)position, bannerPosition == AdsBannerPosition.Top);
        Debug.Log("Banner at " + position + " (" + bannerPosition + "): " + (shown ? "shown" : "nothing to show"));
    }
}
