/*
 * Debug commands for ads and VIP status, saved as an asset. Init asks StationInjector for the
 * StationEngineAds service, and SetAds stores it when it arrives. Each CMD_ method then logs ad
 * checks or shows an interstitial, rewarded video or banner through that service, or writes the
 * VIP flag to PlayerPrefs. DebugCommanderBehaviour calls Init and turns each CMD_ method into a
 * button.
 */
using UnityEngine;

/// <summary>
/// Makes the command holder creatable from the Debug/Commands asset menu.
/// </summary>
[CreateAssetMenu(fileName = "DebugAdsCommand", menuName = "Debug/Commands/DebugAdsCommand", order = 100)]

public class DebugAdsCommand : AbstractCommanderHolder
{
    private StationEngineAds stationEngineAds;
    /// <summary>
    /// Public, so each asset can set its own key in the Inspector. Both VIP commands read it.
    /// </summary>
    public string vipKey = "vipUser";

    public override void Init()
    {
        // stationEngineAds stays null until SetAds receives the instance. Any command run before
        // that throws NullReferenceException.
        StationInjector.the.TryOrDelegateInjection<StationEngineAds>(SetAds);
    }

    private void SetAds(object ads)
    {
        // The cast throws InvalidCastException if the injector passes any other type.
        stationEngineAds = (StationEngineAds)ads;
    }

    public void CMD_CheckAdsEnabled()
    {
        Debug.Log("Banners: " + stationEngineAds.IsEnableBanners() +
                            "Interestials: " + stationEngineAds.IsEnableInterstitials() +
                            "VideoRewards: " + stationEngineAds.IsEnableVideoRewards());
    }

    public void CMD_CheckInterestial()
    {
        Debug.Log("Interestial check: " + stationEngineAds.CheckInterstitial());
    }

    public void CMD_CheckVideoReward()
    {
        Debug.Log("Video reward check: " + stationEngineAds.CheckVideoReward());
    }

    public void CMD_ShowInterstitial()
    {
        Debug.Log("Running an interestial");

        // All ad commands report the Select_Character analytics position.
        stationEngineAds.ShowInterstitial(StationEngineFirebase.AnalyticsAdsPosition.Select_Character);
    }

    public void CMD_ShowVideoReward()
    {
        Debug.Log("Running a video reward");

        stationEngineAds.ShowVideoReward(StationEngineFirebase.AnalyticsAdsPosition.Select_Character);
    }

    public void CMD_ShowBannerTop()
    {
        Debug.Log("Showing a banner on the top");

        stationEngineAds.ShowBanner(StationEngineFirebase.AnalyticsAdsPosition.Select_Character, AdsBannerPosition.Top);
    }

    public void CMD_ShowBannerBottom()
    {
        Debug.Log("Showing a banner on the bottom");

        stationEngineAds.ShowBanner(StationEngineFirebase.AnalyticsAdsPosition.Select_Character, AdsBannerPosition.Bottom);
    }

    public void CMD_SetPlayerVIP()
    {
        // The VIP flag is stored as int 1 or 0 under vipKey. Code reading it must use the same
        // key.
        PlayerPrefs.SetInt(vipKey, 1);
    }

    public void CMD_RemovePlayerVIP()
    {
        // Writes 0 instead of deleting the key, so PlayerPrefs.HasKey still returns true
        // afterward.
        PlayerPrefs.SetInt(vipKey, 0);
    }
}
