using UnityEngine;

/// <summary>
/// Ads: interstitials, banners and rewarded videos, played through the publisher SDK.
/// </summary>
public class StationEngineAds : AbstractStationEngineComponent
{
    public bool enableBanners = true;
    public bool enableInterstitials = true;
    public bool enableVideoRewards = true;
    public AdsBannerPosition bannerPosition;
    public bool bannerShown;

    void Awake()
    {
        StationInjector.the.SetObject<StationEngineAds>(this);
    }

    void Start()
    {
        SetInitialized();
    }

    public bool IsEnableBanners() { return enableBanners; }
    public bool IsEnableInterstitials() { return enableInterstitials; }
    public bool IsEnableVideoRewards() { return enableVideoRewards; }

    /// <summary>True when the SDK has an interstitial to show.</summary>
    public bool CheckInterstitial()
    {
        return GMGSDK.hasAdType(PushType.AD);
    }

    /// <summary>True when the SDK has a rewarded video to show.</summary>
    public bool CheckVideoReward()
    {
        return GMGSDK.hasAdType(PushType.VIDEO);
    }

    public void ShowInterstitial(StationEngineFirebase.AnalyticsAdsPosition position)
    {
        if (enableInterstitials)
        {
            SendAdAnalitic("interstitial", position);
            GMGSDKAssist.ShowAdAndVideo(0, null);
        }
    }

    public void ShowVideoReward(StationEngineFirebase.AnalyticsAdsPosition position)
    {
        if (enableVideoRewards)
        {
            SendAdAnalitic("videoReward", position);
            GMGSDKAssist.ShowAdAndVideo((int)ADPos.Video_Gift, () => Debug.Log("Video reward watched at " + position));
        }
    }

    /// <summary>
    /// The banner goes to the top or bottom of the screen.
    /// </summary>
    public void ShowBanner(StationEngineFirebase.AnalyticsAdsPosition position, AdsBannerPosition bannerPosition)
    {
        if (enableBanners)
        {
            SendAdAnalitic("banner", position);
            this.bannerPosition = bannerPosition;
            bannerShown = true;
            Debug.Log("Banner at " + bannerPosition);
        }
    }

    void SendAdAnalitic(string adType, StationEngineFirebase.AnalyticsAdsPosition position)
    {
        StationEngineFirebase firebase = StationInjector.the.InjectInstance<StationEngineFirebase>();
        if (firebase != null)
        {
            firebase.SendCustomAnalitic("adShown", new[] { "type", "position" }, new[] { adType, position.ToString() });
        }
    }
}
