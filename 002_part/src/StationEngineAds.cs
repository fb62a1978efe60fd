using UnityEngine;

/// <summary>
/// Ads: interstitials, banners and rewarded videos.
/// </summary>
public class StationEngineAds : AbstractStationEngineComponent
{
    void Awake()
    {
        StationInjector.the.SetObject<StationEngineAds>(this);
    }

    void Start()
    {
        SetInitialized();
    }

    /// <summary>
    /// Shows a full-screen ad through the SDK, unless the player is VIP or bought the removal of ads.
    /// </summary>
    public void ShowInterstitial(StationEngineFirebase.AnalyticsAdsPosition position)
    {
        if (PlayerPrefs.GetInt("vipUser") == 1 || PlayerPrefs.GetInt("IsRemoveADs") == 1)
        {
            return;
        }
        GMGSDKAssist.ShowAdAndVideo((int)position, null);
    }
}
