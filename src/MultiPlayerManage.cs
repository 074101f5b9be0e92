using LitJson;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the LAN match of scene 2. The host's row is the server row and the host bowls first, then
/// the two sides take turns frame by frame. Each side throws its own balls at its own pins and
/// sends each ball's score; meanwhile the other side shows that ball rolling and, with the score,
/// fills the same row by the same frame rules as GameManage.
/// </summary>
public class MultiPlayerManage : MonoBehaviour
{
    public static MultiPlayerManage Instance { get; private set; }

    /// <summary>
    /// The host's and the client's rows of frame cells, in frame order.
    /// </summary>
    public MultiPlayerScoreItem[] serverScoreItems;
    public MultiPlayerScoreItem[] clientScoreItems;
    public GameObject score;
    public Text serverName;
    public Text clientName;
    public Text serverTotal;
    public Text clientTotal;
    public Text message;
    public GameObject result;
    public Text winner;
    public GameObject loading;

    /// <summary>
    /// Pins knocked down by this side's current ball; MultiPlayerBowl adds to it.
    /// </summary>
    public int tempScore;

    /// <summary>
    /// The ball on the lane: this side's own, or the other side's while it throws.
    /// </summary>
    public Transform ball;

    private bool isServer;
    /// <summary>
    /// The side throwing, and by side (0 the host, 1 the client) the frame, the ball within it,
    /// whether its last frame is done and its total.
    /// </summary>
    private int turn;
    private int[] round = new int[2];
    private int[] tempNumBowl = { 1, 1 };
    private bool[] isOver = new bool[2];
    private int[] allScore = new int[2];
    private bool newRack;

    private MultiPlayerBowl[] pins;
    private Vector3[] pinPositions;
    private MulitPlayerRound roundModel;

    // The other side's ball, moved by its shoot and ball messages.
    private bool isRolling;
    private float speed;
    private float acex;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.BowlOutArea, BowlOutArea);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.BowlOutArea, BowlOutArea);
    }

    void Start()
    {
        SoundManage.Instance.PlayGameBGM();
        GlobalVariable.gamePool = PathologicalGames.PoolManager.Pools["GamePool"];
        GlobalVariable.isGameOver = false;
        isServer = Singleton<GameMgr>.instance.isServer;
        foreach (MultiPlayerScoreItem item in serverScoreItems.Concat(clientScoreItems))
        {
            item.Init();
            item.ShowScore();
        }
        pins = GlobalVariable.gamePool.Spawn("Bottle", new Vector3(0, 0, 8.4f), Quaternion.identity).GetComponentsInChildren<MultiPlayerBowl>();
        pinPositions = pins.Select(pin => pin.transform.localPosition).ToArray();
        roundModel = gameObject.AddComponent<MulitPlayerRound>();

        Player player = GlobalVariable.currentPlayer;
        (isServer ? serverName : clientName).text = player.playerName;
        Singleton<GameMgr>.instance.Send("User", new MulitPlayerUser(player.playerName, player.playerLv.ToString(), player.playerExp.ToString(), player.playerCoins.ToString(),
            player.playerFBId, player.playerBallIndex.ToString(), player.playerPinIndex.ToString(), player.playerLaneIndex.ToString()));
    }

    void Update()
    {
        JsonData data;
        while ((data = Singleton<GameMgr>.instance.Receive()) != null)
        {
            switch ((string)data["kind"])
            {
                case "User":
                    GlobalVariable.battlePlayer = new Player((string)data["userName"], (string)data["userFbId"], null, int.Parse((string)data["userLevel"]),
                        int.Parse((string)data["userExp"]), 0, int.Parse((string)data["userCoins"]), int.Parse((string)data["userBallIndex"]),
                        int.Parse((string)data["userLaneIndex"]), int.Parse((string)data["userPinIndex"]), 0, 1);
                    (isServer ? clientName : serverName).text = GlobalVariable.battlePlayer.playerName;
                    NextBall();
                    break;
                case "Shoot":
                    ball.position = new Vector3(float.Parse((string)data["ballPostion"]), ball.position.y, ball.position.z);
                    ball.GetComponent<Rigidbody>().isKinematic = false;
                    speed = 4.5f;
                    acex = 0;
                    isRolling = true;
                    SoundManage.Instance.RollBall();
                    break;
                case "Ball":
                    acex = float.Parse((string)data["ballPostion"]);
                    break;
                case "Round":
                    Bowled(isServer ? 1 : 0, int.Parse((string)data["roundScore"]), (string)data["downBottle"]);
                    break;
                case "Exit":
                    Singleton<GameMgr>.instance.Close();
                    if (!GlobalVariable.isGameOver)
                    {
                        GlobalVariable.isGameOver = true;
                        message.text = GlobalVariable.OPPONENT_EXIT;
                        result.SetActive(true);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Rolls the other side's ball as MultiPlayerBallController rolls its own, steered by the last
    /// ball message (the steering divided by 10).
    /// </summary>
    void FixedUpdate()
    {
        if (isRolling && ball.gameObject.activeSelf)
        {
            speed += 0.5f * Time.deltaTime;
            ball.GetComponent<Rigidbody>().MovePosition(ball.position + new Vector3(acex * 10 * 0.12f, 0, 1) * speed * Time.deltaTime);
            if (ball.position.z >= 6.5f)
            {
                speed = 10;
            }
        }
    }

    public void ShowAndHideScore(bool isShow)
    {
        score.SetActive(isShow);
    }

    void BowlOutArea(object data)
    {
        if (!GlobalVariable.isGameOver)
        {
            // Waits 2 seconds before scoring so pins still falling are counted.
            Invoke("ShowScore", 2);
        }
    }

    /// <summary>
    /// This side's ball is scored: sent to the other side, then entered here.
    /// </summary>
    void ShowScore()
    {
        roundModel.roundScore = tempScore.ToString();
        roundModel.downBottle = string.Join(",", pins.Where(pin => pin.isScore).Select(pin => pin.index.ToString()).ToArray());
        Singleton<GameMgr>.instance.Send("Round", roundModel);
        Bowled(isServer ? 0 : 1, tempScore, roundModel.downBottle);
    }

    /// <summary>
    /// Enters a ball of either side into its row, then sets up the next ball: the same side's, or
    /// the other side's when the frame is over, or the result when both have bowled five frames.
    /// </summary>
    void Bowled(int side, int score, string downBottle)
    {
        MultiPlayerScoreItem[] items = side == 0 ? serverScoreItems : clientScoreItems;
        int frame = round[side];
        SetScore(items, side, score);
        allScore[side] = 0;
        foreach (MultiPlayerScoreItem item in items)
        {
            item.UpdateScore();
            allScore[side] += item.allScore;
        }
        (side == 0 ? serverTotal : clientTotal).text = "Total : " + allScore[side];
        Camera.main.transform.position = GlobalVariable.cameraDefaultPosition;
        Camera.main.transform.rotation = Quaternion.Euler(GlobalVariable.cameraDefaultRotation);
        ShowAndHideScore(true);

        if (round[side] != frame || isOver[side])
        {
            turn = 1 - side;
            if (isOver[turn])
            {
                GameOver();
                return;
            }
            newRack = true;
        }
        StandPins(newRack ? string.Empty : downBottle);
        NextBall();
    }

    /// <summary>
    /// GameManage's frame rules: frames 0 to 3 end on a strike or after two balls; the last frame
    /// takes a third ball after a strike or a spare. newRack tells whether all ten pins stand again.
    /// </summary>
    void SetScore(MultiPlayerScoreItem[] items, int side, int score)
    {
        MultiPlayerScoreItem item = items[round[side]];
        int numBowl = tempNumBowl[side];
        newRack = false;
        if (round[side] < 4)
        {
            if (numBowl == 1 && score == GlobalVariable.Round_Max_Score)
            {
                item.isStrike = true;
            }
            if (numBowl == 2 && score + item.scores[0].Value == GlobalVariable.Round_Max_Score)
            {
                item.isSpare = true;
            }
            item.SetScore(numBowl - 1, score);
            if (item.isStrike || numBowl == 2)
            {
                round[side]++;
                numBowl = 0;
            }
        }
        else
        {
            if (numBowl == 1 && score == GlobalVariable.Round_Max_Score)
            {
                item.isStrike = true;
                newRack = true;
            }
            else if (numBowl == 2 && (item.isStrike ? score == GlobalVariable.Round_Max_Score : item.scores[0].Value + score == GlobalVariable.Round_Max_Score))
            {
                item.isSpare = !item.isStrike;
                newRack = true;
            }
            item.SetScore(numBowl - 1, score);
            isOver[side] = numBowl == 3 || numBowl == 2 && !item.isStrike && !item.isSpare;
        }
        item.ShowScore();
        tempNumBowl[side] = numBowl + 1;
    }

    /// <summary>
    /// Hides the pins that are down and stands the others back at their places.
    /// </summary>
    void StandPins(string downBottle)
    {
        string[] downs = downBottle.Split(',');
        for (int i = 0; i < pins.Length; i++)
        {
            pins[i].isScore = System.Array.IndexOf(downs, pins[i].index.ToString()) >= 0;
            pins[i].gameObject.SetActive(!pins[i].isScore);
            pins[i].transform.localPosition = pinPositions[i];
            pins[i].transform.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// The next ball: this side's to throw, or the other side's to show.
    /// </summary>
    void NextBall()
    {
        bool isMine = turn == (isServer ? 0 : 1);
        isRolling = false;
        if (ball != null && ball.gameObject.activeSelf)
        {
            GlobalVariable.gamePool.Despawn(ball);
        }
        EventsManage.GetInstance().TriggerEvent(EventsKey.ChangeMaterials, isMine ? "Host" : "Client");
        ball = GlobalVariable.gamePool.Spawn("Bowl", new Vector3(0, 0.2f, -9.2f), Quaternion.identity);
        ball.GetComponent<MultiPlayerBallController>().InitBowl(isMine);
        if (isMine)
        {
            tempScore = 0;
            GameHelp.instance.PlayHelpArmature();
        }
    }

    void GameOver()
    {
        GlobalVariable.isGameOver = true;
        winner.text = allScore[0] == allScore[1] ? "Draw" : allScore[0] > allScore[1] ? serverName.text : clientName.text;
        result.SetActive(true);
        SoundManage.Instance.StopBGM();
        SoundManage.Instance.ResultWin();
    }

    /// <summary>
    /// 回到大厅按钮事件: closes the connection and loads the lobby.
    /// </summary>
    public void Menu()
    {
        Singleton<GameMgr>.instance.Close();
        loading.GetComponent<Loading>().scene = 0;
        loading.SetActive(true);
    }
}
