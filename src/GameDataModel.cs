/*
 * Plain data classes for saved and shared game state: item status for balls, pins and lanes, the
 * player profile, battle pass progress and reward state, match records, room info and trial
 * counts. They have only auto-properties and constructors. Most also have an empty constructor,
 * which the JSON reading in GameData.Get<T> can use to create them.
 */
using UnityEngine;

#region 保龄球状态
public class BallModel
{
    /// <summary>
    /// DataInit saves status 1 for each starting item, and GameDataManger returns status 0 when
    /// nothing is saved.
    /// </summary>
    public int status
    {
        set;
        get;
    }

    public BallModel()
    {
    }

    public BallModel(int status)
    {
        this.status = status;
    }
}
#endregion
#region 保龄球瓶状态
public class PinModel
{
    public int status
    {
        set;
        get;
    }

    public PinModel()
    {
    }

    public PinModel(int status)
    {
        this.status = status;
    }
}
#endregion
#region 保龄球道状态
public class LaneModel
{
    public int status
    {
        set;
        get;
    }

    public LaneModel()
    {
    }

    public LaneModel(int status)
    {
        this.status = status;
    }
}
#endregion
#region 玩家信息
public class Player
{
    public string playerName
    {
        set;
        get;
    }

    public string playerFBId
    {
        set;
        get;
    }

    /// <summary>
    /// A Texture2D is not saved, because GameDataManger.SetPlayerInfo stores a copy with this set
    /// to null.
    /// </summary>
    public Texture2D playerIcon
    {
        set;
        get;
    }

    public int playerLv
    {
        set;
        get;
    }

    public int playerExp
    {
        set;
        get;
    }

    public int playerJewel
    {
        set;
        get;
    }

    public int playerCoins
    {
        set;
        get;
    }

    public int playerBallIndex
    {
        set;
        get;
    }

    public int playerLaneIndex
    {
        set;
        get;
    }

    public int playerPinIndex
    {
        set;
        get;
    }

    public int playerFacebookStatus
    {
        set;
        get;
    }

    public int playerChampionshipLevel
    {
        set;
        get;
    }

    public Player()
    {
    }

    /// <summary>
    /// Arguments are copied one to one. DataInit's first-run player has level 1 and championship
    /// level 1, with every other number 0 and an empty FB id.
    /// </summary>
    public Player(string playerName, string playerFBId, Texture2D playerIcon, int playerLv, int playerExp, int playerJewel, int playerCoins,
        int playerBallIndex, int playerLaneIndex, int playerPinIndex, int playerFacebookStatus, int playerChampionshipLevel)
    {
        this.playerName = playerName;
        this.playerFBId = playerFBId;
        this.playerIcon = playerIcon;
        this.playerLv = playerLv;
        this.playerExp = playerExp;
        this.playerJewel = playerJewel;
        this.playerCoins = playerCoins;
        this.playerBallIndex = playerBallIndex;
        this.playerLaneIndex = playerLaneIndex;
        this.playerPinIndex = playerPinIndex;
        this.playerFacebookStatus = playerFacebookStatus;
        this.playerChampionshipLevel = playerChampionshipLevel;
    }
}
#endregion
#region 进化球信息
public class BattlePass
{
    /// <summary>
    /// BattlePassDialog shows the level and progress only while this is true.
    /// </summary>
    public bool passStatus
    {
        set;
        get;
    }

    public int passLevel
    {
        set;
        get;
    }

    public int passExp
    {
        set;
        get;
    }

    public BattlePass()
    {
    }

    public BattlePass(bool passStatus, int passLevel, int passExp)
    {
        this.passStatus = passStatus;
        this.passLevel = passLevel;
        this.passExp = passExp;
    }
}
#endregion
#region 进化球奖励状态
public class BattlePassReward
{
    public int rewardIndex
    {
        set;
        get;
    }

    /// <summary>
    /// BattlePassDialog scrolls to the first reward with status 1, using rewardIndex - 1 as the
    /// row, so rewardIndex counts pass levels from 1.
    /// </summary>
    public int rewardStatus
    {
        set;
        get;
    }

    public BattlePassReward()
    {
    }
    public BattlePassReward(int rewardIndex, int rewardStatus)
    {
        this.rewardIndex = rewardIndex;
        this.rewardStatus = rewardStatus;
    }
}
#endregion
#region 对战记录
public class Battle
{
    public Player player1
    {
        set;
        get;
    }

    public Player player2
    {
        set;
        get;
    }

    public int rewardCoins
    {
        set;
        get;
    }

    public int battleResult
    {
        set;
        get;
    }

    public bool isOver
    {
        set;
        get;
    }
}
#endregion
#region 联机房间信息
public class RoomModel
{
    /// <summary>
    /// The only constructor, so all three values must be given.
    /// </summary>
    public RoomModel(string roomName, string roomIp, bool isStart)
    {
        this.roomName = roomName;
        this.roomIp = roomIp;
        this.isStart = isStart;
    }

    public string roomName
    {
        set;
        get;
    }

    public string roomIp
    {
        set;
        get;
    }

    public bool isStart
    {
        set;
        get;
    }
}
#endregion
#region 试用球，球道，球瓶
/// <summary>
/// GlobalVariable.trialInfo starts as Trial(0, 0, 0).
/// </summary>
public class Trial
{
    public Trial()
    {
    }
    public Trial(int ballTrial, int pinTrial, int laneTrial)
    {
        this.ballTrial = ballTrial;
        this.pinTrial = pinTrial;
        this.laneTrial = laneTrial;
    }
    public int ballTrial
    {
        set;
        get;
    }
    public int pinTrial
    {
        set;
        get;
    }
    public int laneTrial
    {
        set;
        get;
    }
}
#endregion
