using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the versus match of scene 3: the player (vsBattle.player1) throws with the swipe, the
/// opponent (vsBattle.player2) is thrown by the computer. Five frames each, taking turns frame by
/// frame, scored by GameManage's frame rules. At the end the result is set in vsBattle (and a
/// championship run moved on), shown, and the lobby loaded again.
/// </summary>
public class VSPlayerManage : MonoBehaviour
{
    /// <summary>
    /// Seconds a player has to throw before the turn's timer throws the ball (AutoShoot).
    /// </summary>
    public const float TURN_TIME = 10;
    /// <summary>
    /// Seconds the result shows before the lobby loads.
    /// </summary>
    public const float RESULT_TIME = 3;

    public static VSPlayerManage Instance { get; private set; }

    /// <summary>
    /// Pins knocked down by the current ball of each player; VSPlayerBowl adds to them.
    /// </summary>
    public int player1TempScore;
    public int player2TempScore;

    public GameObject[] scenes;
    public ScoreItem[] player1ScoreItems;
    public ScoreItem[] player2ScoreItems;
    public Text player1TotalScore;
    public Text player2TotalScore;
    public Text player1Name;
    public Text player2Name;
    public Image player1Icon;
    public Image player2Icon;
    public GameObject scoreBoard;
    public GameObject result;
    public GameObject loading;

    /// <summary>
    /// Frame index (0 to 4) and ball number in the frame (1 to 3) of each player.
    /// </summary>
    private int[] rounds = new int[2];
    private int[] numBowls = { 1, 1 };
    private int[] totals = new int[2];
    private GameObject gameScene;
    private Transform bottleObject;
    private VSPlayerBallController ballController;
    private Timer turnTimer;

    void Awake()
    {
        Instance = this;
        turnTimer = new Timer(TURN_TIME, 1, () => ballController.AutoShoot(GlobalVariable.VSPlayerBattleIndex != 1));
    }

    void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.BowlOutArea, BowlOutArea);
        EventsManage.GetInstance().AttachEvent(EventsKey.ShopAnim, Shoot);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.BowlOutArea, BowlOutArea);
        EventsManage.GetInstance().DetachEvent(EventsKey.ShopAnim, Shoot);
    }

    void Start()
    {
        SoundManage.Instance.PlayGameBGM();
        GlobalVariable.gamePool = PathologicalGames.PoolManager.Pools["GamePool"];
        GlobalVariable.isGameOver = false;
        // The room chosen in Competition gives the lane scene.
        gameScene = Instantiate(scenes[GlobalVariable.lanSceneIndex]);

        foreach (ScoreItem scoreItem in player1ScoreItems)
        {
            scoreItem.Init();
            scoreItem.ShowScore();
        }
        foreach (ScoreItem scoreItem in player2ScoreItems)
        {
            scoreItem.Init();
            scoreItem.ShowScore();
        }
        ShowPlayer(GlobalVariable.vsBattle.player1, player1Name, player1Icon);
        ShowPlayer(GlobalVariable.vsBattle.player2, player2Name, player2Icon);
        CreateBottle();

        Camera.main.GetComponent<Animation>().Play();
    }

    void ShowPlayer(Player player, Text playerName, Image playerIcon)
    {
        playerName.text = player.playerName;
        if (player.playerIcon != null)
        {
            playerIcon.sprite = Sprite.Create(player.playerIcon, new Rect(0, 0, player.playerIcon.width, player.playerIcon.height), new Vector2(0, 0));
        }
    }

    /// <summary>
    /// The end of the camera's start animation: the player throws first.
    /// </summary>
    public void GameStart()
    {
        Turn(1);
    }

    /// <summary>
    /// Hides the scores while the player aims; they show again once the ball is scored.
    /// </summary>
    public void ShowAndHideScore(bool isShow)
    {
        scoreBoard.SetActive(isShow);
    }

    void Turn(int battleIndex)
    {
        GlobalVariable.VSPlayerBattleIndex = battleIndex;
        EventsManage.GetInstance().TriggerEvent(EventsKey.ChangeMaterials, battleIndex == 1 ? "Player" : "Opponent");
        ScoreItem current = Items(battleIndex)[rounds[battleIndex - 1]];
        foreach (ScoreItem scoreItem in player1ScoreItems.Concat(player2ScoreItems))
        {
            scoreItem.ShowBlock(scoreItem == current);
        }
        if (battleIndex == 1)
        {
            GameHelp.instance.PlayHelpArmature();
        }
        CreateBowl();
    }

    ScoreItem[] Items(int battleIndex)
    {
        return battleIndex == 1 ? player1ScoreItems : player2ScoreItems;
    }

    void CreateBowl()
    {
        ballController = GlobalVariable.gamePool.Spawn("Bowl", new Vector3(0, 0.2f, -9.2f), Quaternion.identity).GetComponent<VSPlayerBallController>();
        ballController.InitBowl(GlobalVariable.VSPlayerBattleIndex == 1, bottleObject.GetComponent<VSPlayerBowlManage>());
        turnTimer.Start();
    }

    void Shoot(object data)
    {
        turnTimer.Stop();
    }

    void BowlOutArea(object data)
    {
        if (!GlobalVariable.isGameOver)
        {
            // Waits 2 seconds before scoring so pins still falling are counted.
            Invoke("ShowScore", 2);
        }
    }

    void ShowScore()
    {
        int battleIndex = GlobalVariable.VSPlayerBattleIndex;
        int p = battleIndex - 1;
        int round = rounds[p];
        int score = battleIndex == 1 ? player1TempScore : player2TempScore;
        player1TempScore = 0;
        player2TempScore = 0;

        bool newBottle;
        bool frameOver = SetScore(p, score, out newBottle);
        totals[p] = 0;
        foreach (ScoreItem scoreItem in Items(battleIndex))
        {
            scoreItem.UpdateScore();
            totals[p] += scoreItem.allScore;
        }
        (battleIndex == 1 ? player1TotalScore : player2TotalScore).text = "Total : " + totals[p];
        ShowAndHideScore(true);
        Camera.main.transform.position = GlobalVariable.cameraDefaultPosition;
        Camera.main.transform.rotation = Quaternion.Euler(GlobalVariable.cameraDefaultRotation);

        // The opponent's last frame ends the match.
        if (frameOver && battleIndex == 2 && round == 4)
        {
            GameOver();
            return;
        }
        if (frameOver || newBottle)
        {
            ClearAllBottle();
            CreateBottle();
        }
        else
        {
            EventsManage.GetInstance().TriggerEvent(EventsKey.BottleClear);
            EventsManage.GetInstance().TriggerEvent(EventsKey.BottleReset);
        }
        if (frameOver)
        {
            Turn(battleIndex == 1 ? 2 : 1);
        }
        else
        {
            CreateBowl();
        }
    }

    /// <summary>
    /// Scores one ball of player p by GameManage's rules: frames 1 to 4 end after a strike or two
    /// balls; the last frame takes a third ball after a strike or a spare, with new pins after
    /// each strike or spare. Returns whether the frame is over.
    /// </summary>
    bool SetScore(int p, int score, out bool newBottle)
    {
        ScoreItem item = Items(p + 1)[rounds[p]];
        int ball = numBowls[p];
        bool frameOver;
        newBottle = false;
        if (ball == 1 && score == GlobalVariable.Round_Max_Score)
        {
            item.isStrike = true;
            SoundManage.Instance.ClapHand();
        }
        else if (ball == 2 && !item.isStrike && item.scores[0].Value + score == GlobalVariable.Round_Max_Score)
        {
            item.isSpare = true;
            SoundManage.Instance.ClapHand();
        }
        if (rounds[p] < 4)
        {
            frameOver = item.isStrike || ball == 2;
        }
        else
        {
            frameOver = ball == 3 || (ball == 2 && !item.isStrike && !item.isSpare);
            newBottle = (ball == 1 && item.isStrike) || (ball == 2 && (item.isSpare || score == GlobalVariable.Round_Max_Score));
        }
        item.SetScore(ball - 1, score);
        item.ShowScore();
        numBowls[p] = frameOver ? 1 : ball + 1;
        if (frameOver && rounds[p] < 4)
        {
            rounds[p]++;
        }
        return frameOver;
    }

    void GameOver()
    {
        GlobalVariable.isGameOver = true;
        turnTimer.Stop();
        bool isWin = totals[0] > totals[1];
        GlobalVariable.vsBattle.battleResult = isWin ? 1 : 2;
        GlobalVariable.vsBattle.isOver = true;
        if (GlobalVariable.isChampionships)
        {
            ChampionshipsResult(isWin);
        }
        result.SetActive(true);
        result.transform.Find("Value").GetComponent<Text>().text = (isWin ? "You win " : "You lose ") + totals[0] + " : " + totals[1];
        SoundManage.Instance.StopBGM();
        SoundManage.Instance.ResultWin();
        Invoke("ReturnLobby", RESULT_TIME);
    }

    /// <summary>
    /// A win raises the player to the next round and, in every other pairing of this round (2, 4
    /// then 8 seats), one of its players still in the run at random; a loss ends the run.
    /// </summary>
    void ChampionshipsResult(bool isWin)
    {
        List<Player> players = GlobalVariable.championshipsPlayerList;
        int level = GlobalVariable.championshipsLevel;
        if (!isWin)
        {
            GlobalVariable.championshipsLevel = 1;
            players.Clear();
            return;
        }
        int myIndex = GlobalVariable.championshipMyPlayerIndex;
        players[myIndex].playerChampionshipLevel = level + 1;
        int seats = 1 << level;
        for (int i = 0; i < players.Count; i += seats)
        {
            if (myIndex / seats != i / seats)
            {
                List<Player> pairing = players.GetRange(i, seats).FindAll(player => player.playerChampionshipLevel == level);
                pairing[Random.Range(0, pairing.Count)].playerChampionshipLevel++;
            }
        }
        GlobalVariable.championshipsLevel++;
    }

    void CreateBottle()
    {
        bottleObject = GlobalVariable.gamePool.Spawn("Bottle");
        bottleObject.parent = gameScene.transform;
        bottleObject.localPosition = new Vector3(0, 0, -8.1f);
        bottleObject.localRotation = Quaternion.Euler(Vector3.zero);
    }

    void ClearAllBottle()
    {
        EventsManage.GetInstance().TriggerEvent(EventsKey.BottleRestAll);
        DestroyImmediate(bottleObject.gameObject);
    }

    void ReturnLobby()
    {
        loading.GetComponent<Loading>().scene = 0;
        loading.SetActive(true);
    }
}
