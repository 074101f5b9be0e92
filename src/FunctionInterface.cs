using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The bridge to the game's Android side (the activity, through AndroidJavaClass): ads, billing,
/// Facebook sign-in, tracking and exit. The Android side answers by UnitySendMessage to the object
/// this component is on, calling PayResult, VideoADResult or LoginFacebookResult.
/// </summary>
public class FunctionInterface : MonoBehaviour
{
    /// <summary>
    /// Coins paid for a watched free-reward video.
    /// </summary>
    public const int FREE_REWARD_COINS = 100;

    private static AndroidJavaObject activity;

    private static AndroidJavaObject Activity
    {
        get
        {
            if (activity == null)
            {
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                }
            }
            return activity;
        }
    }

    private static void Call(string method, params object[] args)
    {
        Activity.Call(method, args);
    }

    public static void ShowBanner()
    {
        Call("showBanner");
    }

    public static void HideBanner()
    {
        Call("hideBanner");
    }

    public static void ShowNativeAd()
    {
        Call("showNativeAd");
    }

    public static void HideNativeAd()
    {
        Call("hideNativeAd");
    }

    public static bool GetNativeAdStatus()
    {
        return Activity.Call<bool>("getNativeAdStatus");
    }

    public static void ShowInterstitial()
    {
        Call("showInterstitial", "Default");
    }

    public static void ShowInterstitialForPause()
    {
        Call("showInterstitial", "Pause");
    }

    public static void ShowVideoAD()
    {
        Call("showVideoAD");
    }

    public static void ShowMoreAD()
    {
        Call("showMoreGames");
    }

    public static void Pay(string productId, string price)
    {
        Call("pay", productId, price);
    }

    public static void LoginFacebook()
    {
        Call("loginFacebook");
    }

    public static void TrackEvent(TrackEventID eventId, Dictionary<string, string> data)
    {
        Call("trackEvent", eventId.ToString(), JsonMapper.ToJson(data));
    }

    public static void TrackTomorrowTurnOn()
    {
        Call("trackEvent", "TomorrowTurnOn", "{}");
    }

    public static void TrackFiveDaysTurnOn()
    {
        Call("trackEvent", "FiveDaysTurnOn", "{}");
    }

    public static void ExitGame()
    {
        Call("exitGame");
        Application.Quit();
    }

    /// <summary>
    /// "productId|1" when paid, "productId|0" when not. The battle pass is the only product sold: a
    /// paid pass is activated and saved, and level 1's reward becomes claimable.
    /// </summary>
    public void PayResult(string result)
    {
        if (result.Split('|')[1] != "1")
        {
            return;
        }
        GlobalVariable.currentBattlePass.passStatus = true;
        GameDataManger.SetBattlePass();
        GlobalVariable.battlePassRewardList["1"] = new BattlePassReward(1, 1);
        GameDataManger.SetBattlePassStatus(GlobalVariable.battlePassRewardList);
        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshTips, "Show");
    }

    /// <summary>
    /// "1" when the video was watched to the end; the free reward is paid and its cooldown starts
    /// again.
    /// </summary>
    public void VideoADResult(string result)
    {
        if (result != "1" || !GlobalVariable.isVideoReward)
        {
            return;
        }
        GlobalVariable.isVideoReward = false;
        if (GlobalVariable.videoRewardString == "FreeReward")
        {
            EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "CA|" + FREE_REWARD_COINS);
            EventsManage.GetInstance().TriggerEvent(EventsKey.FreeCoinsReset, null);
        }
    }

    /// <summary>
    /// The signed-in Facebook id; the player is saved as signed in.
    /// </summary>
    public void LoginFacebookResult(string facebookId)
    {
        GlobalVariable.currentPlayer.playerFBId = facebookId;
        GlobalVariable.currentPlayer.playerFacebookStatus = 1;
        GameDataManger.SetPlayerInfo();
        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshFacebookStatus, null);
    }
}
