using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bridge to the game's Android side: ads, billing, Facebook sign-in, tracking and exit.
/// Skeleton: the calls that the game makes, not yet passed on.
/// </summary>
public class FunctionInterface : MonoBehaviour
{
    public static void ShowBanner() { }
    public static void HideBanner() { }
    public static void ShowNativeAd() { }
    public static void HideNativeAd() { }

    public static bool GetNativeAdStatus()
    {
        return false;
    }

    public static void ShowInterstitial() { }
    public static void ShowInterstitialForPause() { }
    public static void ShowVideoAD() { }
    public static void ShowMoreAD() { }
    public static void Pay(string productId, string price) { }
    public static void LoginFacebook() { }
    public static void TrackEvent(TrackEventID eventId, Dictionary<string, string> data) { }
    public static void TrackTomorrowTurnOn() { }
    public static void TrackFiveDaysTurnOn() { }
    public static void ExitGame() { }
}
