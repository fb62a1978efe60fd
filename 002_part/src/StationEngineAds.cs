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
}
