/// <summary>
/// Kinds of ads the SDK plays: AD is an interstitial, VIDEO a rewarded video.
/// </summary>
public enum PushType
{
    AD = 0,
    VIDEO = 1,
}
