/*
 * Holds the game's shared static state: tuning constants, camera poses, screen scale, the current
 * player and battle pass, online and match settings, option switches and battle pass reward data.
 * The values are plain statics with no locking or change events. DataInit fills the player, pass,
 * scale and reward arrays at startup, GameDataManger saves and loads several of them, and screens
 * such as BattlePassDialog read them directly. Fields with no initializer stay null or zero until
 * that startup code runs.
 */
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
public static class GlobalVariable
{
    #region Constant
    public const int minDragDistance = 100; // 投球最小滑动距离

    public const int maxDragDistance = 410; // 最大滑动距离

    public const float bowlOutAreaDistance = 9.6f; // 出界区域Z坐标

    public const int Round_Max_Score = 10;
    #endregion
    #region Global
    /// <summary>
    /// Screen width divided by the 1080 reference, set by DataInit.ScreenScale, so a width of 1440
    /// gives about 1.333.
    /// </summary>
    public static float scaleX; // 界面缩放系数

    public static float scaleY; // 界面缩放系数

    public static SpawnPool gamePool; // 预设对象池

    public static Vector3 cameraDefaultPosition = new Vector3(0.0f, 0.9f, -10.5f); // 会档位置

    public static Vector3 cameraDefaultRotation = new Vector3(15.0f, 0.0f, 0.0f); // 会档角度

    public static Vector3 cameraBattlePosition = new Vector3(-1.14f, 0.9f, 6.38f); // 燃冰位置

    public static Vector3 cameraBattleRotation = new Vector3(25.00f, 27.50f, 0.00f); // 燃冰角度

    public static Vector3 cameraFollowPosition = new Vector3(0.0f, 0.25f, -1.0f); // 镜头跟随置位

    /// <summary>
    /// 0 when width / height is at most 0.5 and 1 otherwise, as set in DataInit.ScreenScale.
    /// </summary>
    public static int scaleWidthOrHeight = 1; // 视口缩放模式

    /// <summary>
    /// The game's server (match-making) and where profile pictures come from; a setting, so that a
    /// run can point them at another machine.
    /// </summary>
    public static string serverUrl = "http://203.0.113.10:8080";

    public static string pictureUrl = "http://graph.facebook.com/";
    #endregion
    #region Game
    /// <summary>
    /// Null until DataInit runs; a first run creates a level 1 player.
    /// </summary>
    public static Player currentPlayer; // 玩家信息

    public static BattlePass currentBattlePass; // 进化球信息

    public static int currentLoginDays; // 打卡签到天数

    /// <summary>
    /// Filled from Utils.GetNextLevelExp for the player's level at startup.
    /// </summary>
    public static int currentLevelUpExp; // 升级经验需求

    public static int championshipMyPlayerIndex; // 存储玩家冠军赛玩家id
    #endregion
    #region Other
    public static float rewardTime; // 进化球奖励领取冷却时间

    public static bool isFreeReward;    // 是否可以抽免费奖励

    public static bool isGameOver = false; //是否游戏结束
    #endregion
    #region Lan
    public const int MAXConnect = 1; // 联机

    public const int LANPort = 12500; // 联机端口

    public static Player battlePlayer; // 辅助玩家选择的对战者

    public static int lanSceneIndex; // 联机房间场景

    public static string lanRoomName; // 联机房间名称

    public static int lanPlayerIndex; // 联机玩家球号

    public static int lanPlayerCurrentIndex; // 请求玩家自己的球号

    // 联机提示信息
    public const string SERVER_WAIT = "Waiting for player to join...";

    public const string SERVER_PLAYER_JOIN = "Player join success,game will start in 3 seconds.";

    public const string CLIENT_JOIN = "connected success,game will start";

    public const string OPPONENT_EXIT = "The opponent has retired from the game";
    #endregion
    #region VSBattle && Championships
    public static Vector3 WAIT_PLAYER_CAMERA_POSITION = new Vector3(-1.75f, 1.35f, -10.5f); // 对战排位首次加入玩家的摄像机位置

    public static Vector3 WAIT_PLAYER_CAMERA_ROTATION = new Vector3(15.0f, 45.0f, 0.0f); // 对战排位首次加入玩家的摄像机角度

    public static Vector3 DEFAULT_CAMERA_POSITION = new Vector3(0.0f, 0.9f, -10.5f); // 默认摄像机位置

    public static Vector3 DEFAULT_CAMERA_ROTATION = new Vector3(15.0f, 0.0f, 0.0f); // 默认摄像机角度

    public static Battle vsBattle; // 对战记录

    public static int VSPlayerIndex; // 对战玩家候补索引

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the counts fall in 300–499, 500–699 and
    /// 50–299. They are drawn once, when the class is first used.
    /// </summary>
    public static int[] vsRoomPerson = new int[]{
        UnityEngine.Random.Range(300,500), 
        UnityEngine.Random.Range(500,700), 
        UnityEngine.Random.Range(50,300)}; // 记录对战房间当前人数

    public static int VSPlayerBattleIndex; // 冠军赛对手记录

    public static List<Player> championshipsPlayerList = new List<Player>(); // 冠军赛本地玩家记录

    public static int championshipsLevel = 1; // 冠军赛等级关系 

    public static bool isChampionships; // 是否冠军赛模式
    #endregion
    #region OutGame
    public static bool musicStatus = true; // 音乐开关

    public static bool soundStatus = true; // 音效开关

    public static bool adStatus = true; // 广告开关

    public static bool isSplash = true; // 开启开关界面

    public static bool isBallTrial = false;    // 进入高级球试用模式

    public static bool isPinTrial = false;    // 进入高级球瓶试用模式

    public static bool isLaneTrial = false;    // 进入高级球道试用模式

    public static Trial trialInfo = new Trial(0, 0, 0);    // 高级选择器试用次数

    public static int iapIndex = 0;    // 记录IAP购买哪种物品
    #endregion
    #region Reward
    public static bool isVideoReward = false;   // 是否是插屏30秒奖励

    public static string videoRewardString = string.Empty;  // 插屏30秒奖励内容

    public static int gameOverAd = 20;  // 请求GameOverCarousel基准数

    public static bool personalIsCompleted = false; // 进化球信息是否完成奖励

    public static List<int> downBottleList = new List<int>(); // 本局第几墩起进化球记录

    /// <summary>
    /// Each '|' entry is a battle pass level, and its position in the list picks the ProductConfig
    /// item granted there. For example, "30" at position 1 gives balls[1] at level 30. A "0" entry
    /// never matches, since levels start at 1.
    /// </summary>
    public const string BALL_NEED_LEVEL = "0|30|41|21|0|3|12|56|71|86|106|136|166|196|231|276|321|366|416|476";
    public const string PIN_NEED_LEVEL = "0|6|0|15|24|33|46|61|76|91|116|146|176|206|246|291|336|381|436|496";
    public const string LANE_NEED_LEVEL = "0|9|18|27|36|51|66|81|96|126|156|186|216|261|306|351|396|456|516|556";

    /// <summary>
    /// Made by splitting the strings above in DataInit.Init, and null before that.
    /// </summary>
    public static string[] Ball_Reward;
    public static string[] Pin_Reward;
    public static string[] Lane_Reward;

    /// <summary>
    /// These are floats, so BattlePassDialog's fill amount is a fractional division.
    /// </summary>
    public static float battlePasslevelUpExp;
    public static float battlePassExp;
    /// <summary>
    /// BattlePassDialog uses the first value with rewardStatus 1 in enumeration order. DataInit
    /// replaces this from the save data on every run except the first.
    /// </summary>
    public static Dictionary<string, BattlePassReward> battlePassRewardList = new Dictionary<string, BattlePassReward>();
    #endregion
}
