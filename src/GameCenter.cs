using System;

/// <summary>
/// The game's server-side values: what a video gift gives, and gift codes (CD keys) redeemed through
/// the publisher SDK.
/// </summary>
public class GameCenter
{
    private static GameCenter instance;

    public static GameCenter Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameCenter();
            }
            return instance;
        }
    }

    public int Video_Gift_Coin = 500;
    public int Video_Gift_Gem = 5;

    // Told whether the last code was accepted.
    public Action<bool> ExchangeCDkeyCallback;

    public void ExchangeCDKey(string cdkey)
    {
        GMGSDK.GetCDKey(cdkey, (result, items) =>
        {
            UnityEngine.Debug.Log("CD key " + cdkey + ": " + result);
            if (ExchangeCDkeyCallback != null)
                ExchangeCDkeyCallback(items != null);
        });
    }
}
