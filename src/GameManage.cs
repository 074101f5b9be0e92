/*
 * Runs a bowling game over frames 0 to 4. Start builds a random scene, resets the score items,
 * spawns a pin set and plays the camera intro, and GameStart spawns the first ball. Two seconds
 * after a ball raises BowlOutArea, ShowScore spawns the next ball and passes tempScore, counted by
 * Bowl, to SetScore. It then clears tempScore and raises BottleClear and BottleReset. SetScore
 * applies the strike, spare and final-frame rules, swaps pin sets, and on the last ball stops time
 * and shows the result.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏逻辑处理
/// </summary>
public class GameManage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; Bowl reads Instance to add knocked pins to tempScore.
    /// </summary>
    private static GameManage _instance;

    public static GameManage Instance
    {
        get
        {
            return _instance;
        }
    }

    public GameObject[] scenes;
    public ScoreItem[] scoreItems;

    /// <summary>
    /// Pins toppled by the current ball; Bowl increments it and ShowScore clears it after scoring.
    /// </summary>
    public int tempScore;
    public int allScore;
    /// <summary>
    /// Index of the current frame in scoreItems, 0 to 4.
    /// </summary>
    public int round;
    /// <summary>
    /// Ball number within the current frame: 1 or 2, and 3 in frame 4.
    /// </summary>
    public int tempNumBowl;

    GameObject gameScene;
    public Text totalScore;
    public Text playerName;
    public Image playerIcon;
    public GameObject result;
    public GameObject loading;
    public GameObject pause;
    public GameObject pauseForAd;
    private Animation gameStartAnimation;
    private float gameStartAnimationLength;
    private Transform bottleObject;
    private GameObject ballEffect;
    private BallController ballController;

    void Awake()
    {
        _instance = this;
    }

    private void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.BowlOutArea, BowlOutArea);

    }

    private void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.BowlOutArea, BowlOutArea);
    }
    // Use this for initialization
    void Start()
    {
        tempNumBowl = 1;
        SoundManage.Instance.PlayGameBGM();
        // The pool is fetched before CreateBottle and before any ball spawns, since both take
        // objects from it.
        GlobalVariable.gamePool = PathologicalGames.PoolManager.Pools["GamePool"];

        GlobalVariable.isGameOver = false;
        // The scene must exist before CreateBottle, which parents the pin set under it.
        gameScene = GameObject.Instantiate(scenes[Random.Range(0, scenes.Length)]);
        //场景色调
        int tempLaneIndex = GlobalVariable.trialInfo.laneTrial != 0 ? GlobalVariable.trialInfo.laneTrial + 1 : GlobalVariable.currentPlayer.playerLaneIndex + 1;
        // The lane index is one-based and a nonzero trial lane wins. With no trial,
        // playerLaneIndex 9 gives 10, which hides the object tagged LaneShadow.
        if (tempLaneIndex == 10 || tempLaneIndex == 13 || tempLaneIndex == 19 || tempLaneIndex == 20) { GameObject.FindGameObjectWithTag("LaneShadow").SetActive(false);}

        foreach ( ScoreItem scoreItem in scoreItems)
        {
            scoreItem.Init();
            scoreItem.ShowScore();
        }
        CreateBottle();
       
        playerName.text = GlobalVariable.currentPlayer.playerName;
        if (GlobalVariable.currentPlayer.playerIcon != null)
        {
            playerIcon.sprite = Sprite.Create(GlobalVariable.currentPlayer.playerIcon, new Rect(0, 0, GlobalVariable.currentPlayer.playerIcon.width, GlobalVariable.currentPlayer.playerIcon.height), new Vector2(0, 0));
        }
        //UI变换
        gameStartAnimation = Camera.main.GetComponent<Animation>();
        gameStartAnimation.Play();

        FunctionInterface.ShowBanner();
    }
    void Update()
    {
        // && binds tighter than ||, so Escape pauses only on Android while F12 pauses on any
        // platform, and neither works while a pause panel is open.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.F12))
        {
            if (!pauseForAd.activeInHierarchy && !pause.activeInHierarchy)
            {
                GamePause();
            }
        }
    }

    public void GameStart()
    {
        CreateBowl();
        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "letGo");
        GameHelp.instance.PlayHelpArmature();
        scoreItems[round].ShowBlock(true);
    }

    void BowlOutArea(object data)
    {
        if (!GlobalVariable.isGameOver)
        {
            // Invoke uses scaled time, so the two-second wait stalls while paused.
            Invoke("ShowScore", 2);
        }
    }
    void ShowScore()
    {
        CreateBowl();
        // SetScore reads tempScore before it is cleared, so the next ball counts from zero; the
        // two events then act on whichever pin set SetScore left.
        SetScore(tempScore);
        tempScore = 0;  //每次计分完后 归零
        EventsManage.GetInstance().TriggerEvent(EventsKey.BottleClear);
        EventsManage.GetInstance().TriggerEvent(EventsKey.BottleReset);

    }

    void CreateBowl()
    {
        // Every ball spawns from the pool at (0, 0.2, -9.2).
        ballController = GlobalVariable.gamePool.Spawn("Bowl", new Vector3(0, 0.2f, -9.2f), Quaternion.identity).GetComponent<BallController>();
        // A trial ball's effect wins over the player's own ball. An empty effectName adds nothing,
        // since an old effect is destroyed only when replaced.
        if (GlobalVariable.trialInfo.ballTrial != 0) {
            if(ProductConfig.balls[GlobalVariable.trialInfo.ballTrial].effectName.Length > 0)
            {
                if(ballEffect != null)
                {
                    Destroy(ballEffect);
                    ballEffect = null;
                }
                ballEffect = Instantiate(Resources.Load<GameObject>("Ball3DEffect/" + ProductConfig.balls[GlobalVariable.trialInfo.ballTrial].effectName), ballController.transform);
            }
        }
        else if(ProductConfig.balls[GlobalVariable.currentPlayer.playerBallIndex].effectName.Length > 0)
        {
            if (ballEffect != null)
            {
                Destroy(ballEffect);
                ballEffect = null;
            }
            ballEffect = Instantiate(Resources.Load<GameObject>("Ball3DEffect/" + ProductConfig.balls[GlobalVariable.currentPlayer.playerBallIndex].effectName), ballController.transform);
        }
        // InitBowl runs after any effect is attached, to reset the ball's state and make it
        // kinematic.
        ballController.InitBowl();
    }

    /// <summary>
    /// 获取分数
    /// </summary>
    /// <param name="score"></param>
    void SetScore(int score)
    {

        // Frames 0 to 3 allow two balls; frame 4 allows a third after a strike or spare.
        if (round < 4)
        {
            if (tempNumBowl == 1)
            {
                // A first ball that takes Round_Max_Score pins is a strike: the frame closes,
                // round advances and a fresh pin set replaces the old one. Otherwise the pins stay
                // for the second ball.
                if (score == GlobalVariable.Round_Max_Score)
                {
                    print("Strike全中");
                    scoreItems[round].isStrike = true;
                    scoreItems[round].SetScore(0, score);
                    scoreItems[round].ShowScore();
                    round++;
                    tempNumBowl = 1;
                    ClearAllBottle();
                    CreateBottle();
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "strike");
                    SoundManage.Instance.ClapHand();
                }
                else
                {
                    scoreItems[round].SetScore(0, score);
                    scoreItems[round].ShowScore();
                    tempNumBowl = 2;
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "letSharp");
                }
                ResetCamera();
            }
            else if(tempNumBowl == 2)
            {
                // The second ball closes the frame either way. It is a spare when its pins plus
                // the first ball's reach Round_Max_Score, for example a 6 followed by the rest.
                if (score + scoreItems[round].scores[0].Value == GlobalVariable.Round_Max_Score)
                {
                    print("Spare补中");
                    scoreItems[round].isSpare = true;
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "sharp");
                    SoundManage.Instance.ClapHand();
                }
                scoreItems[round].SetScore(1, score);
                scoreItems[round].ShowScore();
                round++;
                tempNumBowl = 1;
                ResetCamera();
                ClearAllBottle();
                CreateBottle();
            }
        }
        else if (round == 4)
        {
            // In the final frame a strike brings new pins, but the frame stays open; the score
            // goes to slot tempNumBowl - 1 = 0.
            if (tempNumBowl == 1)
            {
                if (score == GlobalVariable.Round_Max_Score)
                {
                    print("Strike全中");
                    scoreItems[round].isStrike = true;
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "strike");
                    SoundManage.Instance.ClapHand();
                    ClearAllBottle();
                    CreateBottle();
                }
                else
                {
                    EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "letSharp");
                }
                scoreItems[round].SetScore(tempNumBowl - 1, score);
                scoreItems[round].ShowScore();
                tempNumBowl = 2;
            }
            else if (tempNumBowl == 2)
            {
                //判断是不是第一个球是Strike//有可能是全中，两个Strike都会记录。
                if (!scoreItems[round].isStrike)  //第一个球不是Strike
                {
                    if (scoreItems[round].scores[0].Value + score == GlobalVariable.Round_Max_Score)//第一球未全中，并且第二球加上第一球是全中
                    {
                        print("Spare补中");
                        scoreItems[round].isSpare = true;
                        scoreItems[round].SetScore(tempNumBowl - 1, score);
                        scoreItems[round].ShowScore();
                        tempNumBowl = 3;
                        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "sharp");
                        SoundManage.Instance.ClapHand();
                        ClearAllBottle();
                        CreateBottle();
                    }
                    else//第一球未全中，并且第二球加上第一球也不是全中，//游戏结束
                    {
                        scoreItems[round].SetScore(tempNumBowl - 1, score);
                        scoreItems[round].ShowScore();
                        // Game over freezes time with timeScale 0 and shows the result panel; Menu
                        // or GameResume restore timeScale.
                        GlobalVariable.isGameOver = true;
                        print("游戏结束");
                        Time.timeScale = 0;
                        result.SetActive(true);
                        GlobalVariable.personalIsCompleted = true;
                        SoundManage.Instance.StopBGM();
                        SoundManage.Instance.ResultWin();
                        print("1111");
                    }

                }
                else//第一个球是Strike
                {
                    // After a first-ball strike the third ball always follows; a second strike
                    // brings fresh pins, otherwise the third ball faces what is left.
                    if (score == GlobalVariable.Round_Max_Score)//第二个球是全中
                    {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "strike");
                        ClearAllBottle();
                        CreateBottle();
                    }
                    else {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowTips, "letSharp");
                    }
                    scoreItems[4].SetScore(tempNumBowl - 1, score);
                    scoreItems[4].ShowScore();

                    tempNumBowl = 3;
                }
            }
            else if (tempNumBowl == 3)//前面的情况都不满足，这一个球无论是不是全中都进入这里//游戏结束,
            {
                // The third ball ends the game whatever it scores.
                scoreItems[round].SetScore(tempNumBowl - 1, score);
                scoreItems[round].ShowScore();
                GlobalVariable.isGameOver = true;
                print("游戏结束");
                Time.timeScale = 0;
                result.SetActive(true);
                GlobalVariable.personalIsCompleted = true;
                SoundManage.Instance.StopBGM();
                SoundManage.Instance.ResultWin();
                print("2222");
            }
            // The camera returns to its default view after every ball of the final frame,
            // including the last.
            ResetCamera();
        }
        // The total is rebuilt from all frames each time, after UpdateScore lets each frame
        // recompute its own total.
        allScore = 0;
        foreach (ScoreItem scoreItem in scoreItems)
        {
            scoreItem.UpdateScore();
            allScore = allScore + scoreItem.allScore;
        }
        totalScore.text = "Total : " + allScore;
        //计分板 显示分数
        if (result.activeInHierarchy)
        {
            // The result panel is active only after game over, so only then is the final total
            // copied into it and an ad shown when adStatus is set.
            result.transform.Find("Score").Find("Value").GetComponent<Text>().text = allScore.ToString();
            if(GlobalVariable.adStatus)Utils.ShowAd();
        }

        // Moves the highlight from the previous frame to the current one; at game over round stays
        // 4, so the index stays in range.
        if (round > 0)
        {
            scoreItems[round - 1].ShowBlock(false);
        }
        scoreItems[round].ShowBlock(true);
    }

    /// <summary>
    /// 重置摄像机
    /// </summary>
    void ResetCamera()
    {
        Camera.main.transform.position = GlobalVariable.cameraDefaultPosition;
        Camera.main.transform.rotation = Quaternion.Euler(GlobalVariable.cameraDefaultRotation);
    }

    void CreateBottle()
    {
        // Each pin set comes from the pool and sits at local (0, 0, -8.1) under the scene.
        bottleObject = GlobalVariable.gamePool.Spawn("Bottle");
        bottleObject.parent = gameScene.transform;
        bottleObject.localPosition = new Vector3(0, 0, -8.1f);
        bottleObject.localRotation = Quaternion.Euler(Vector3.zero);
    }
    void ClearAllBottle()
    {
       // BottleRestAll is raised while the pin set still exists. DestroyImmediate then removes it
       // at once, before CreateBottle spawns the replacement.
       EventsManage.GetInstance().TriggerEvent(EventsKey.BottleRestAll);
        DestroyImmediate(bottleObject.gameObject);
    }
    /// <summary>
    /// 回到大厅按钮事件
    /// </summary>
    public void Menu()
    {
        ReturnLobby();
        // Pause and game over set timeScale to 0, so it is restored before the lobby loads.
        if (Time.timeScale != 1) Time.timeScale = 1;
    }

    void ReturnLobby()
    {
        FunctionInterface.HideNativeAd();
        // Clearing the trial indices drops any trial picks before the lobby scene loads.
        GlobalVariable.trialInfo.ballTrial = 0;
        GlobalVariable.trialInfo.laneTrial = 0;
        GlobalVariable.trialInfo.pinTrial = 0;
        loading.GetComponent<Loading>().scene = 0;
        loading.SetActive(true);
    }


    public void GamePause()
    {
        // A zero timeScale stops physics steps and pending Invoke calls until GameResume or Menu.
        Time.timeScale = 0;
        // The ad pause panel is used only when ads are on and a native ad is ready; every path
        // then requests the pause interstitial.
        if (GlobalVariable.adStatus)
        {
            if (FunctionInterface.GetNativeAdStatus())
            {
                FunctionInterface.ShowNativeAd();
                pauseForAd.SetActive(true);
            }
            else
            {
                pause.SetActive(true);
            }

        }
        else
        {
            pause.SetActive(true);
        }
        FunctionInterface.ShowInterstitialForPause();
    }
    public void GameResume()
    {
        // GameResume only restores time and hides the native ad; it does not close the pause
        // panels.
        if (Time.timeScale != 1)
        {
            Time.timeScale = 1;
        }
        FunctionInterface.HideNativeAd();
    }
}
