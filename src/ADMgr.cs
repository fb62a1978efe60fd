using System;

/// <summary>
/// Plays the SDK's ads and rewarded videos; sound is muted while one plays.
/// </summary>
public static class ADMgr
{
    public static bool isSfxBeforeAD;
    public static bool isMusicBeforeAD;
    public static ADState CurState = ADState.Idle;

    public static void ShowAdAndVideo(ADPos pos, Action successCallback, string successTostText = "")
    {
        CurState = ADState.Playing;
        GMGSDKAssist.ShowAdAndVideo((int)pos, successCallback, successTostText);
    }
}
