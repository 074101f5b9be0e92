// Stand-in for the game's Android side: its activity (UnityPlayer.currentActivity), which the
// scripts' FunctionInterface calls through AndroidJavaObject, with the ad networks, Google billing,
// Facebook sign-in and event tracking behind it. None of those are here: each call is recorded (a
// line "[android] call args" on standard output); billing answers unpaid, a reward video plays and
// is reported watched, sign-in succeeds with a fixed id. Answers go back as the real plug-in sends
// them: UnitySendMessage to the object "FunctionInterface".
using com.unity3d.player;
using UnityEngine;

namespace AndroidSide
{
    public class GameActivity
    {
        const string unity = "FunctionInterface";
        const string facebookId = "100000000000001";

        static void Record(string call) { Debug.Log("[android] " + call); }

        public void showBanner() { Record("showBanner"); }
        public void hideBanner() { Record("hideBanner"); }
        public void showNativeAd() { Record("showNativeAd"); }
        public void hideNativeAd() { Record("hideNativeAd"); }

        /// <summary>No native ad ever loads here.</summary>
        public bool getNativeAdStatus() { return false; }

        public void showInterstitial(string placement) { Record("showInterstitial " + placement); }
        public void showMoreGames() { Record("showMoreGames"); }

        public void showVideoAD()
        {
            Record("showVideoAD");
            UnityPlayer.UnitySendMessage(unity, "VideoADResult", "1");
        }

        public void pay(string productId, string price)
        {
            Record("pay " + productId + " " + price);
            UnityPlayer.UnitySendMessage(unity, "PayResult", productId + "|0");
        }

        public void loginFacebook()
        {
            Record("loginFacebook");
            UnityPlayer.UnitySendMessage(unity, "LoginFacebookResult", facebookId);
        }

        public void trackEvent(string eventId, string data) { Record("trackEvent " + eventId + " " + data); }
        public void exitGame() { Record("exitGame"); }
    }
}
