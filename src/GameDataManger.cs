/*
 * Maps pieces of game state to GameKey-named entries in GameData. Each Set method copies a
 * GlobalVariable value or a passed object into the store and calls GameData.Save at once, so each
 * of these changes rewrites the save file. Each Get method reads its entry back, with a default
 * for when it is missing. Ball, pin and lane entries are keyed by the GameKey name followed by the
 * item index. DataInit calls the Set methods on a first run and the Get methods otherwise, putting
 * the results into GlobalVariable.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameDataManger : MonoBehaviour
{
    #region Player
    /// <summary>
    /// 配置玩家状态
    /// </summary>
    public static void SetPlayerInfo()
    {
        // Stores a fresh copy of the current player with playerIcon set to null, so no Texture2D
        // goes to JSON. Later edits to currentPlayer are not stored until this is called again.
        GameData.Set<Player>(GameKey.PLAYER.ToString(), new Player
        (
            GlobalVariable.currentPlayer.playerName,
            GlobalVariable.currentPlayer.playerFBId,
            null,
            GlobalVariable.currentPlayer.playerLv,
            GlobalVariable.currentPlayer.playerExp,
            GlobalVariable.currentPlayer.playerJewel,
            GlobalVariable.currentPlayer.playerCoins,
            GlobalVariable.currentPlayer.playerBallIndex,
            GlobalVariable.currentPlayer.playerLaneIndex,
            GlobalVariable.currentPlayer.playerPinIndex,
            GlobalVariable.currentPlayer.playerFacebookStatus,
            GlobalVariable.currentPlayer.playerChampionshipLevel)
        );

        GameData.Save();
    }
    /// <summary>
    /// 获取玩家状态
    /// </summary>
    public static Player GetPlayerInfo()
    {
        // With no saved entry, or a failed parse, the current global player is returned unchanged.
        return GameData.Get<Player>(GameKey.PLAYER.ToString(), GlobalVariable.currentPlayer);
    }
    #endregion
    #region Battle Pass
    /// <summary>
    /// 配置积分榜进化球状态
    /// </summary>
    public static void SetBattlePass()
    {
        // Stores the global object itself, so its later field changes are written by a later
        // GameData.Save, including saves made for other keys.
        GameData.Set<BattlePass>(GameKey.BATTLEPASS.ToString(), GlobalVariable.currentBattlePass);

        GameData.Save();
    }
    /// <summary>
    /// 获取积分榜进化球状态
    /// </summary>
    public static BattlePass GetBattlePass()
    {
        // The default is an inactive pass at level 1 with 0 exp, the same as the first-run value
        // in DataInit.
        return GameData.Get<BattlePass>(GameKey.BATTLEPASS.ToString(), new BattlePass(false, 1, 0));
    }
    /// <summary>
    /// 配置进化球奖励领取状态
    /// </summary>
    /// <param name="reward"></param>
    public static void SetBattlePassStatus(Dictionary<string, BattlePassReward> reward)
    {
        // The dictionary is also stored by reference, and Save writes it as JSON.
        GameData.Set<Dictionary<string, BattlePassReward>>(GameKey.BATTLE_PASS_REWARD.ToString(), reward);

        GameData.Save();
    }
    /// <summary>
    /// 获取进化球奖励领取状态
    /// </summary>
    /// <returns></returns>
    public static Dictionary<string, BattlePassReward> GetBattlePassStatus()
    {
        // The default is the current global list, which is empty on a first run.
        return GameData.Get<Dictionary<string, BattlePassReward>>(GameKey.BATTLE_PASS_REWARD.ToString(), GlobalVariable.battlePassRewardList);
    }
    #endregion
    #region Ball Pin Lane
    /// <summary>
    /// 配置保龄球状态
    /// </summary>
    /// <param name="ballModel"></param>
    public static void SetBallStatus(int index, BallModel ballModel)
    {
        // The key is the GameKey name plus the index, so BALL and 0 give "BALL0".
        GameData.Set<BallModel>(GameKey.BALL.ToString() + index, ballModel);

        GameData.Save();
    }
    /// <summary>
    /// 获取保龄球状态
    /// </summary>
    /// <returns></returns>
    public static BallModel GetBallStatus(int index)
    {
        // A missing entry reads as status 0. DataInit's first run saves status 1 for index 0.
        return GameData.Get<BallModel>(GameKey.BALL.ToString() + index, new BallModel(0));
    }

    /// <summary>
    /// 配置保龄球瓶状态
    /// </summary>
    /// <param name="pinModel"></param>
    public static void SetPinStatus(int index, PinModel pinModel)
    {
        GameData.Set<PinModel>(GameKey.PIN.ToString() + index, pinModel);

        GameData.Save();
    }
    /// <summary>
    /// 获取保龄球瓶状态
    /// </summary>
    /// <returns></returns>
    public static PinModel GetPinStatus(int index)
    {
        return GameData.Get<PinModel>(GameKey.PIN.ToString() + index, new PinModel(0));
    }
    /// <summary>
    /// 配置保龄球道状态
    /// </summary>
    /// <param name="laneModel"></param>
    public static void SetLaneStatus(int index, LaneModel laneModel)
    {
        GameData.Set<LaneModel>(GameKey.LANE.ToString() + index, laneModel);

        GameData.Save();
    }
    /// <summary>
    /// 获取保龄球道状态
    /// </summary>
    /// <returns></returns>
    public static LaneModel GetLaneStatus(int index)
    {
        return GameData.Get<LaneModel>(GameKey.LANE.ToString() + index, new LaneModel(0));
    }
    #endregion
    #region Sign In
    /// <summary>
    /// 配置打卡签到状态
    /// </summary>
    public static void SetCheckInDay()
    {
        // Saved as an int, so GameData keeps it masked in memory and plain in the file.
        GameData.SetInt(GameKey.CHECKIN.ToString(), GlobalVariable.currentLoginDays);

        GameData.Save();
    }
    /// <summary>
    /// 获取打卡签到状态
    /// </summary>
    /// <returns></returns>
    public static int GetCheckInDay()
    {
        return GameData.GetInt(GameKey.CHECKIN.ToString(), 0);
    }
    /// <summary>
    /// 配置打卡签到奖励状态
    /// </summary>
    public static void SetLoginDays()
    {
        // Stores today's day of the year, 1 to 366, from the local clock.
        GameData.SetInt(GameKey.LOGINDAY.ToString(), System.DateTime.Now.DayOfYear);

        GameData.Save();
    }
    /// <summary>
    /// 获取打卡签到奖励状态
    /// </summary>
    /// <returns></returns>
    public static int GetLoginDays()
    {
        // A result of 0 means nothing was stored, since DayOfYear is never 0.
        return GameData.GetInt(GameKey.LOGINDAY.ToString(), 0);
    }
    #endregion
    #region SettingOption
    /// <summary>
    /// 配置音乐开关状态
    /// </summary>
    public static void SetMusicStatus()
    {
        GameData.SetBool(GameKey.MUSIC.ToString(), GlobalVariable.musicStatus);

        GameData.Save();
    }
    /// <summary>
    /// 获取音乐开关状态
    /// </summary>
    /// <returns></returns>
    public static bool GetMusicStatus()
    {
        // Music, sound and ads all default to true, matching the first-run values in DataInit.
        return GameData.GetBool(GameKey.MUSIC.ToString(), true);
    }
    /// <summary>
    /// 配置音效开关状态
    /// </summary>
    public static void SetSoundStatus()
    {
        GameData.SetBool(GameKey.SOUND.ToString(), GlobalVariable.soundStatus);

        GameData.Save();
    }
    /// <summary>
    /// 获取音效开关状态
    /// </summary>
    public static bool GetSoundStatus()
    {
        return GameData.GetBool(GameKey.SOUND.ToString(), true);
    }
    /// <summary>
    /// 配置广告开关状态
    /// </summary>
    public static void SetADStatus()
    {
        GameData.SetBool(GameKey.ADSTATUS.ToString(), GlobalVariable.adStatus);

        GameData.Save();
    }
    /// <summary>
    /// 获取广告开关状态
    /// </summary>
    public static bool GetADStatus()
    {
        return GameData.GetBool(GameKey.ADSTATUS.ToString(), true);
    }
    #endregion
    #region BalancePrice
    /// <summary>
    /// 保存每次购物之前的余额
    /// </summary>
    /// <param name="price"></param>
    public static void SetBuyPrice(float price)
    {
        // Saved as a float, which appears as "Single" in the file, and read back through
        // GetFloat's float check.
        GameData.SetFloat(GameKey.PAYPRICE.ToString(), price);

        GameData.Save();
    }
    /// <summary>
    /// 拿取上次购物之前的余额
    /// </summary>
    /// <returns></returns>
    public static float GetBuyPrice()
    {
        return GameData.GetFloat(GameKey.PAYPRICE.ToString(), 0f);
    }
    #endregion
}
