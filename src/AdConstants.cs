/*
 * Holds string keys for the interstitial ad and rate reminder.
 */
using UnityEngine;

public class AdConstants : MonoBehaviour
{
    public const string iOSModelShowInterstitial = "showInterstitial";
    public const string rateReminder = "rateReminder";
}
