/// <summary>
/// Where StationEngineAds.ShowBanner puts a banner on the screen.
/// </summary>
public enum AdsBannerPosition
{
    Bottom,
    Top
}
