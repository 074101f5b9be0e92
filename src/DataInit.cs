/*
 * Runs the game's startup setup. Awake loads the save file through GameData, then Init sets frame
 * rate, sleep mode and screen scaling. It fills the GlobalVariable state either with first-run
 * defaults, which it saves, or with the values read back from storage. It ends by splitting the
 * battle pass reward level strings into the arrays that BattlePassDialog reads.
 */
using UnityEngine;

public class DataInit : MonoBehaviour
{

    private void Awake()
    {
        // Must run before Init, which reads the FIRST_RUN flag and the saved values from the
        // loaded map.
        GameData.Load();
        Init();
    }


    private void Start()
    {
    }


    private void Update()
    {
    }


    /// <summary>
    /// 数据初始化
    /// </summary>
    private void Init()
    {
        Application.targetFrameRate = 60;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        ScreenScale();

        // A missing key counts as a first run, since the default passed here is true.
        if (GameData.GetBool(GameKey.FIRST_RUN.ToString(), true) == true)
        {
            GlobalVariable.currentPlayer = new Player("Player", string.Empty, null, 1, 0, 0, 0, 0, 0, 0, 0, 1);

            GlobalVariable.currentBattlePass = new BattlePass(false, 1, 0);

            GameDataManger.SetBattlePass();
            GameDataManger.SetPlayerInfo();

            // Slot 0 of ball, pin and lane starts with status 1. Each of these setters rewrites
            // the whole save file.
            GameDataManger.SetBallStatus(0, new BallModel(1));
            GameDataManger.SetPinStatus(0, new PinModel(1));
            GameDataManger.SetLaneStatus(0, new LaneModel(1));

            GlobalVariable.musicStatus = true;
            GlobalVariable.soundStatus = true;
            GlobalVariable.adStatus = true;

            GameDataManger.SetMusicStatus();
            GameDataManger.SetSoundStatus();
            GameDataManger.SetADStatus();

            GlobalVariable.currentLoginDays = 0;

            // Only set in memory here; it reaches the file with the next GameData.Save.
            GameData.SetBool(GameKey.FIRST_RUN.ToString(), false);
        }
        else
        {
            GlobalVariable.currentPlayer = GameDataManger.GetPlayerInfo();
            GlobalVariable.currentBattlePass = GameDataManger.GetBattlePass();
            GlobalVariable.currentLoginDays = GameDataManger.GetCheckInDay();
            GlobalVariable.musicStatus = GameDataManger.GetMusicStatus();
            GlobalVariable.soundStatus = GameDataManger.GetSoundStatus();
            GlobalVariable.adStatus = GameDataManger.GetADStatus();
            // Only this branch loads the reward list. On a first run it stays as GlobalVariable's
            // empty dictionary.
            GlobalVariable.battlePassRewardList = GameDataManger.GetBattlePassStatus();
        }

        GlobalVariable.isFreeReward = false;
        GlobalVariable.currentLevelUpExp = Utils.GetNextLevelExp(GlobalVariable.currentPlayer.playerLv);

        // Each split gives one string per '|' entry, 20 per array. These arrays stay null until
        // this runs.
        GlobalVariable.Ball_Reward = GlobalVariable.BALL_NEED_LEVEL.Split(new char[] { '|' });
        GlobalVariable.Pin_Reward = GlobalVariable.PIN_NEED_LEVEL.Split(new char[] { '|' });
        GlobalVariable.Lane_Reward = GlobalVariable.LANE_NEED_LEVEL.Split(new char[] { '|' });
    }
    /// <summary>
    /// 缩放处理
    /// </summary>
    private void ScreenScale()
    {
        GlobalVariable.scaleX = Screen.width / 1080f;

        GlobalVariable.scaleY = Screen.height / 1920f;

        float ratio = (float)Screen.width / Screen.height;

        // The reference size 1080 x 1920 has ratio 0.5625 and gets mode 1, while a 1080 x 2400
        // screen has ratio 0.45 and gets mode 0.
        if (ratio <= 0.5f)
        {
            GlobalVariable.scaleWidthOrHeight = 0;
        }
        else
        {
            GlobalVariable.scaleWidthOrHeight = 1;
        }
    }
}
