/// <summary>
/// How the game shows ads: the Android build shows interstitials through the SDK.
/// </summary>
public enum AdModel
{
    None,
    Android
}
