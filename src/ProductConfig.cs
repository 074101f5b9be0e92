/*
 * Exposes item, shop, login and scene tables edited in the Unity inspector as static lists. Each
 * instance field holds the serialized list, and Awake copies it into the static field of the same
 * name without the underscore. Other code, such as BattlePassDialog, can then read
 * ProductConfig.balls without a reference to the instance. The static lists are null until an
 * Awake has run, and the last instance to wake sets them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProductConfig : MonoBehaviour
{
    #region Ball, Pin, Lane
    [System.Serializable]
    public class BallProperty
    {
        public string ballName;
        public string ballSpeed;
        public string ballStrong;
        public float coinsBuff;
        public UnlockType unlockType;
        public int unlockPrice;
        public string effectName;
        public int giftLevel;
        public Sprite ballIcon;
    }
    [HideInInspector]
    public static List<BallProperty> balls;
    /// <summary>
    /// Entry order matters, because positions in GlobalVariable's ball, pin and lane reward strings
    /// index into these lists.
    /// </summary>
    public List<BallProperty> _balls;

    [System.Serializable]
    public class PinProperty
    {
        public string pinName;
        public float coinsBuff;
        public UnlockType unlockType;
        public int unlockPrice;
        public int giftLevel;
        public Sprite pinIcon;
    }
    [HideInInspector]
    public static List<PinProperty> pins;
    public List<PinProperty> _pins;

    [System.Serializable]
    public class LaneProperty
    {
        public string laneName;
        public float coinsBuff;
        public UnlockType unlockType;
        public int unlockPrice;
        public int giftLevel;
        public Sprite laneIcon;
    }
    [HideInInspector]
    public static List<LaneProperty> lanes;
    public List<LaneProperty> _lanes;
    #endregion
    #region Gems && Coins
    [System.Serializable]
    public class GemPropertry
    {
        public string gemsId;
        public int gemsNum;
        public float gemsPrice;
    }
    [HideInInspector]
    public static List<GemPropertry> gems;
    public List<GemPropertry> _gems;

    [System.Serializable]
    public class CoinPropertry
    {
        public int coinsNum;
        public int gemPrice;
    }
    [HideInInspector]
    public static List<CoinPropertry> coins;
    public List<CoinPropertry> _coins;
    #endregion
    #region Login && Scene
    [System.Serializable]
    public class LoginProperty
    {
        public UnlockType rewardType;
        public RewardType reward;
        public int rewardNum;
    }
    [HideInInspector]
    public static List<LoginProperty> logins;
    public List<LoginProperty> _logins;

    [System.Serializable]
    public class SceneProperty
    {
        public string sceneName;
        public int prizeNum;
        public int entryFee;
        public int onlinePerson;
    }
    [HideInInspector]
    public static List<SceneProperty> scenes;
    public List<SceneProperty> _scenes;

    #region Reward
    [System.Serializable]
    public class PassRewardProperty
    {

    }
    #endregion
    #endregion
    private void Awake()
    {
        // The statics point at the same List objects as the instance fields, so changes made
        // through either are seen by both.
        balls = _balls;
        pins = _pins;
        lanes = _lanes;
        gems = _gems;
        coins = _coins;
        logins = _logins;
        scenes = _scenes;
    }
}
