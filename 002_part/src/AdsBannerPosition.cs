/// <summary>
/// Where a banner shows on the screen.
/// </summary>
public enum AdsBannerPosition
{
    Top,
    Bottom
}
