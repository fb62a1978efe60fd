/// <summary>
/// Why GMGSDK.ShowAdAndVideo played or did not play (the numbers are the Java ad side's codes).
/// </summary>
public enum AdPlayResultCode
{
    CODE_SUCCESS = 0,
    CODE_PLAYING = 1,
    CODE_AD_CD = 2,
    CODE_AD_GOLDEN_CD = 3,
    CODE_AD_GLOBAL_CD = 4,
    CODE_VIDEO_GLOBAL_CD = 5,
    CODE_NO_AD = 6,
}
