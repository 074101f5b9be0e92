/*
 * Runs the versus page. The player pages through three rooms, SceneChoose checks network and
 * coins, TrialMaching charges the room's entry fee, and JoinGame opens the versus panel and starts
 * a pretend world-map search. After one or two seconds SearchPlayer asks the server for a random
 * user and builds the opponent, falling back to MatchingAI when a request fails; either way
 * GlobalVariable.vsBattle is rebuilt. StopMatch then reveals the prize, and StartGame has the
 * parent Lobby load scene 3. The field index serves as both the current page and the chosen room,
 * and ExitMatching undoes the chain at any stage.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Networking;
using LitJson;

public class Competition : MonoBehaviour
{
    public GameObject vsPanel;
    public GameObject scenes;
    public GameObject worldMap;
    public GameObject player1;
    public GameObject player2;
    public GameObject coins;

    public GameObject facebookLoginBtn;
    public GameObject EquipmentBtn;
    public GameObject exitMatchingBtn;

    public Transform leftButton;
    public Transform rightButton;

    public Transform coins1; //金币旋转处 direction_left
    public Transform coins2; //金币旋转处 direction_right

    public RectTransform title;
    public UUICenterOnChild sceneList;

    public DOTweenAnimation bottomBanner;
    public DOTweenAnimation topBanner;

    /// <summary>
    /// Seconds of pretend search left. MachPlayer takes 0.5 off it on each tick.
    /// </summary>
    private float matchingTime;
    private Transform playerTransform;
    /// <summary>
    /// The page shown in the room list, from 0 to 2. After SceneChoose it is also the room whose
    /// fee and prize are read from ProductConfig.scenes.
    /// </summary>
    private int index;
    /// <summary>
    /// Coin bursts spawned by CoinsAnim since StopMatch reset the count. Reaching ten stops the
    /// repeat.
    /// </summary>
    private int animTimes;
    /// <summary>
    /// Blocks a second entry fee or match start until ExitMatching or OnEnable clears it.
    /// </summary>
    private bool isMatch;

    /// <summary>
    /// Set when the fee is charged. While it is true SceneChoose ignores taps, so a double tap
    /// during the 0.5 second wait for JoinGame cannot charge twice. ExitMatching and OnEnable clear
    /// it.
    /// </summary>
    private bool isReady;

    /// <summary>
    /// The latest SearchPlayer run, kept so ExitMatching can stop it in the middle of a request.
    /// </summary>
    private Coroutine searchRoutine;

    // Use this for initialization
    void Start()
    {
        // With index still 0, this hides the left arrow and shows the right one.
        RefreshButton();

        // A non-zero playerFacebookStatus means an account is already linked. RefreshFBStatus
        // repeats this layout change when the status changes later.
        if (GlobalVariable.currentPlayer.playerFacebookStatus != 0)
        {
            facebookLoginBtn.SetActive(false);
            EquipmentBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -280);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The Escape/F12 back key during matching only opens the exit dialog; ExitMatching does the
        // teardown.
        if ((Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) || Input.GetKeyDown(KeyCode.F12))
        {
            if (vsPanel.activeInHierarchy)
            {
                StopMatching();
            }
        }
    }

    void OnEnable()
    {
        if (isReady)
        {
            isReady = false;
        }

        // The handler is detached in OnDisable, so it runs only while this page is enabled.
        EventsManage.GetInstance().AttachEvent(EventsKey.RefreshFacebookStatus, RefreshFBStatus);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.RefreshFacebookStatus, RefreshFBStatus);
    }

    private void RefreshFBStatus(object data)
    {
        if (GlobalVariable.currentPlayer.playerFacebookStatus != 0)
        {
            facebookLoginBtn.SetActive(false);
            EquipmentBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -280);
        }
    }

    public void TouchMove()
    {
        // Syncs the field with the page the list snapped to after a swipe. The arrows are redrawn
        // only when the page actually changed.
        if (index != sceneList.GetCurrentPageIndex())
        {
            index = sceneList.GetCurrentPageIndex();

            RefreshButton();
        }
    }

    public void MoveScene(bool isLeft)
    {
        if (isLeft)
        {
            // Index stays within 0 to 2. From 1, a left move gives 0 and hides the left arrow; a
            // left move at 0 does nothing.
            if (index > 0)
            {
                index--;

                if (index <= 0)
                {
                    leftButton.localScale = Vector3.zero;
                }

                RefreshButton();
            }
        }
        else
        {
            if (index < 2)
            {
                index++;

                if (index >= 2)
                {
                    rightButton.localScale = Vector3.zero;
                }

                RefreshButton();
            }
        }
    }

    /// <summary>
    /// Page 0 hides the left arrow and page 2 the right, each showing the other; pages between show
    /// both.
    /// </summary>
    private void RefreshButton()
    {
        if (index <= 0)
        {
            leftButton.localScale = Vector3.zero;
            rightButton.localScale = Vector3.one;
        }
        else if (index > 0 && index < 2)
        {
            leftButton.localScale = Vector3.one;
            rightButton.localScale = Vector3.one;
        }
        else
        {
            leftButton.localScale = Vector3.one;
            rightButton.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// The parameter shadows the index field. Once its fee is met it is stored in the field, with
    /// which TrialMaching (also called from the Trial dialog) charges and loads.
    /// </summary>
    public void SceneChoose(int index)
    {
        // The checks run in order: no match pending, network up, then coins at least the fee. With
        // a 1000 fee, 1000 coins passes and 999 shows "Lack of coins".
        if (!isReady)
        {
            if (HttpManage.GetNetworkStatus())
            {
                if (GlobalVariable.currentPlayer.playerCoins >= ProductConfig.scenes[index].entryFee)
                {
                    this.index = index;

                    // When all three trial flags are on and any trial count has run out, the Trial
                    // dialog opens instead of charging.
                    if (GlobalVariable.isBallTrial && GlobalVariable.isPinTrial && GlobalVariable.isLaneTrial)
                    {
                        if (GlobalVariable.trialInfo.ballTrial == 0 || GlobalVariable.trialInfo.pinTrial == 0 || GlobalVariable.trialInfo.laneTrial == 0)
                        {
                            EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "Trial");
                        }
                        else
                        {
                            TrialMaching();
                        }
                    }
                    else
                    {
                        TrialMaching();
                    }
                }
                else
                {
                    SoundManage.Instance.NoMoney();

                    EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Lack of coins");
                }
            }
            else
            {
                SoundManage.Instance.NoMoney();

                EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Please check your network");
            }
        }
    }

    public void TrialMaching()
    {
        // Set before the delayed JoinGame so that SceneChoose rejects further taps in the
        // meantime.
        isReady = true;

        // "CD|fee" tells the money-tips listener to deduct the entry fee of the chosen room.
        EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "CD|" + ProductConfig.scenes[index].entryFee);

        // Marks this as a versus game rather than a championship. Lobby.Start checks this flag
        // before showing the result dialog.
        GlobalVariable.isChampionships = false;

        Invoke("JoinGame", 0.5f);

        GlobalVariable.lanSceneIndex = index;
    }

    private void JoinGame()
    {
        // Cleared so the next MachPlayer tick can start exactly one server search.
        isMatch = false;

        scenes.SetActive(false);
        vsPanel.SetActive(true);

        // 背景音乐闭音
        SoundManage.Instance.StopBGM();

        if (GlobalVariable.currentPlayer.playerIcon != null)
        {
            player1.transform.Find("Icon").Find("IconRound").Find("HeadIcon").GetComponent<Image>().sprite = Sprite.Create(GlobalVariable.currentPlayer.playerIcon, new Rect(0, 0, GlobalVariable.currentPlayer.playerIcon.width, GlobalVariable.currentPlayer.playerIcon.height), new Vector2(0, 0));
        }
        player1.transform.Find("Icon").Find("Name").GetComponent<Text>().text = GlobalVariable.currentPlayer.playerName;
        player1.transform.Find("Icon").Find("Level").Find("Value").GetComponent<Text>().text = "Lv:" + GlobalVariable.currentPlayer.playerLv;

        Matching(true);

        StartMatching();
    }

    /// <summary>
    /// With true, it slides the banners in, moves the title to y -125 and hides both arrows. With
    /// false, it plays the banners backwards, returns the title to y -212 and redraws the arrows
    /// for the current page.
    /// </summary>
    public void Matching(bool isStart)
    {
        if (isStart)
        {
            bottomBanner.DOPlayForward();
            topBanner.DOPlayForward();

            title.DOAnchorPosY(-125, 0.3f).SetEase(Ease.OutQuad);

            leftButton.localScale = Vector3.zero;
            rightButton.localScale = Vector3.zero;
        }
        else
        {
            bottomBanner.DOPlayBackwards();
            topBanner.DOPlayBackwards();

            title.DOAnchorPosY(-212, 0.3f).SetEase(Ease.OutQuad);

            RefreshButton();
        }
    }

    IEnumerator SearchPlayer()
    {
        // Asks the server for one random user and waits at most 2 seconds. Any status other than
        // 200 becomes a bot opponent named "Player".
        string url = GlobalVariable.serverUrl + "/v1/facebookUsers/selectRandom?userCount=1";

        UnityWebRequest request = UnityWebRequest.Get(url);

        request.timeout = 2; //超时;

        yield return request.Send();

        if (request.isError)
        {
            print("TimeOut==>");
        }

        print("request.responseCode==>" + request.responseCode);

        if (request.responseCode == 200)
        {
            string resultData = request.downloadHandler.text;
            request.Dispose();

            print(resultData);

            // Reads data.resultObject[0].facebookId and .username from the reply.
            JsonData data = JsonMapper.ToObject(resultData);

            string facebookId = (string)data["data"]["resultObject"][0]["facebookId"];
            string username = (string)data["data"]["resultObject"][0]["username"];

            // 自己匹配自己
            if (GlobalVariable.currentPlayer.playerFBId != facebookId)
            {
                UnityWebRequest www = UnityWebRequest.GetTexture(GlobalVariable.pictureUrl + facebookId + "/picture?type=normal");

                www.timeout = 15; //超时;

                yield return www.Send();

                // A failed picture download still keeps the fetched username, so MatchingAI gives
                // that opponent a random bundled icon.
                if (www.isError)
                {
                    www.Dispose();
                    MatchingAI(username);
                    yield break;
                }

                // LoadImage replaces the 100 by 100 size with the picture's own size, and the
                // sprite below reads tex.width and tex.height after that.
                Texture2D tex = new Texture2D(100, 100);
                tex.wrapMode = TextureWrapMode.Clamp;
                tex.LoadImage(www.downloadHandler.data);
                www.Dispose();

                Player vsPlayer = new Player();

                vsPlayer.playerName = username;
                // Level is your level plus 0, 1 or 2. Coins are 100 times a whole number from 10
                // up to below ten times your level: level 5 gives 1000 to 4900, and level 1 gives
                // exactly 1000. Each of the three indices is 0 to 19.
                vsPlayer.playerLv = GlobalVariable.currentPlayer.playerLv + UnityEngine.Random.Range(0, 3);
                vsPlayer.playerIcon = tex;
                vsPlayer.playerCoins = UnityEngine.Random.Range(10, GlobalVariable.currentPlayer.playerLv * 10) * 100;
                vsPlayer.playerBallIndex = UnityEngine.Random.Range(0, 20);
                vsPlayer.playerLaneIndex = UnityEngine.Random.Range(0, 20);
                vsPlayer.playerPinIndex = UnityEngine.Random.Range(0, 20);
                vsPlayer.playerFBId = facebookId;

                // vsBattle is rebuilt for each match, with the room's prizeNum as the reward,
                // result 0 and isOver false.
                GlobalVariable.vsBattle = null;

                GlobalVariable.vsBattle = new Battle();
                GlobalVariable.vsBattle.player1 = GlobalVariable.currentPlayer;
                GlobalVariable.vsBattle.player2 = vsPlayer;
                GlobalVariable.vsBattle.rewardCoins = ProductConfig.scenes[index].prizeNum;
                GlobalVariable.vsBattle.battleResult = 0;
                GlobalVariable.vsBattle.isOver = false;

                player2.transform.Find("Icon").Find("IconRound").Find("HeadIcon").GetComponent<Image>().sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                player2.transform.Find("Icon").Find("Name").GetComponent<Text>().text = vsPlayer.playerName;
                player2.transform.Find("Icon").Find("Level").Find("Value").GetComponent<Text>().text = "Lv:" + vsPlayer.playerLv;

                // Once an opponent is found, the world map freezes, the search ticks stop and the
                // reveal follows one second later.
                vsPanel.transform.Find("WorldMap").GetComponent<DOTweenAnimation>().DOPause();

                CancelInvoke("MachPlayer");

                Invoke("StopMatch", 1);

                SoundManage.Instance.MatchingSuccess();
            }
            else
            {
                searchRoutine = StartCoroutine(SearchPlayer());
            }
        }
        else
        {
            request.Dispose();
            MatchingAI("Player");
        }
    }

    private void MatchingAI(string name)
    {
        Texture2D tex = null;

        // The name "Player" marks a failed server call. That bot gets no texture, so the head
        // image keeps its earlier sprite. Any other name gets Icon/1 to Icon/15 from Resources.
        if (name != "Player")
        {
            tex = Resources.Load<Texture2D>("Icon/" + UnityEngine.Random.Range(1, 16));
        }

        // Built from the same random expressions as the online opponent in SearchPlayer.
        Player vsPlayer = new Player(name, null, tex, GlobalVariable.currentPlayer.playerLv + UnityEngine.Random.Range(0, 3), 0, 0, UnityEngine.Random.Range(10, GlobalVariable.currentPlayer.playerLv * 10) * 100, UnityEngine.Random.Range(0, 20), UnityEngine.Random.Range(0, 20), UnityEngine.Random.Range(0, 20), 0, 1);

        GlobalVariable.vsBattle = null;

        GlobalVariable.vsBattle = new Battle();
        GlobalVariable.vsBattle.player1 = GlobalVariable.currentPlayer;
        GlobalVariable.vsBattle.player2 = vsPlayer;
        GlobalVariable.vsBattle.rewardCoins = ProductConfig.scenes[index].prizeNum;
        GlobalVariable.vsBattle.battleResult = 0;
        GlobalVariable.vsBattle.isOver = false;

        if (tex != null)
        {
            player2.transform.Find("Icon").Find("IconRound").Find("HeadIcon").GetComponent<Image>().sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
        }
        player2.transform.Find("Icon").Find("Name").GetComponent<Text>().text = vsPlayer.playerName;
        player2.transform.Find("Icon").Find("Level").Find("Value").GetComponent<Text>().text = "Lv:" + vsPlayer.playerLv;

        vsPanel.transform.Find("WorldMap").GetComponent<DOTweenAnimation>().DOPause();

        CancelInvoke("MachPlayer");

        Invoke("StopMatch", 1);

        SoundManage.Instance.MatchingSuccess();
    }

    /// <summary>
    /// 调用匹配玩家
    /// </summary>
    private void StartMatching()
    {
        worldMap.SetActive(true);

        // Integer Random.Range(1, 3) gives 1 or 2. The ticks start at once, so 1 reaches 0 on the
        // second tick at 0.5 seconds, and 2 reaches 0 on the fourth tick at 1.5 seconds.
        matchingTime = UnityEngine.Random.Range(1, 3);

        playerTransform = worldMap.transform.Find("Player");
        playerTransform.gameObject.SetActive(true);

        // Tick rate 0.5 matches the matchingTime decrement, so matchingTime counts in seconds.
        InvokeRepeating("MachPlayer", 0, 0.5f);
    }

    /// <summary>
    /// 随机匹配玩家 
    /// </summary>
    private void MachPlayer()
    {
        SoundManage.Instance.MatchingBattle();

        // Integer ranges with exclusive upper bounds: x runs from -135 to 135 and y from -5 to
        // 230.
        float randomX = UnityEngine.Random.Range(-135, 136);
        float randomY = UnityEngine.Random.Range(-5, 231);

        playerTransform.GetComponent<RectTransform>().localPosition = new Vector2(randomX, randomY);

        matchingTime -= 0.5f;

        // isMatch stops later ticks from starting more searches. The ticks still go on moving the
        // marker until a found match cancels them.
        if (!isMatch && matchingTime <= 0)
        {
            isMatch = true;

            searchRoutine = StartCoroutine(SearchPlayer());
        }
    }

    private void StopMatch()
    {
        // From here the prize count scrambles in from 1.2 to 3.0 seconds, and then StartGame runs.
        // Meanwhile coin bursts fire every 0.1 seconds from 1.0 second, ten in all.
        vsPanel.transform.Find("WorldMap").gameObject.SetActive(false);
        playerTransform.gameObject.SetActive(false);

        vsPanel.transform.Find("Coins").gameObject.SetActive(true);

        vsPanel.transform.Find("Player2").Find("Icon").DOLocalMoveX(0, 0.3f);

        vsPanel.transform.Find("Coins").Find("Num").GetComponent<Text>().DOText(GlobalVariable.vsBattle.rewardCoins.ToString(), 1.8f, false, ScrambleMode.All).SetDelay(1.2f).OnComplete(() =>
        {
            StartCoroutine(StartGame());
        });

        animTimes = 0;
        InvokeRepeating("CoinsAnim", 1, 0.1f);
    }

    IEnumerator StartGame()
    {
        // After one more second the VS animation plays, and after another second the scene
        // changes.
        yield return new WaitForSeconds(1);

        exitMatchingBtn.SetActive(false);

        vsPanel.transform.Find("Coins").gameObject.SetActive(false);
        vsPanel.transform.Find("VS").gameObject.SetActive(true);

        DragonAnimManage.GetInstance().PlayAnimation(vsPanel.transform.Find("VS").gameObject, "newAnimation");

        yield return new WaitForSeconds(1);

        GlobalVariable.VSPlayerIndex = 1;

        // This expects the page to sit two levels under the Lobby object. Anywhere else,
        // GetComponent returns null and the call throws.
        transform.parent.parent.GetComponent<Lobby>().ChangeScene(3);

        System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
        dict.Add("GameScene", "VSMode");

        FunctionInterface.TrackEvent(TrackEventID.GameMode, dict);
    }

    private void CoinsAnim()
    {
        // Each burst sends one coin into each of coins1 and coins2, moving it to (0, -30) in 0.2
        // seconds and destroying it on arrival. Only the left coin plays the sound.
        Transform leftCoin = Instantiate(coins, coins1).transform;

        leftCoin.localPosition = new Vector3(170, 150, 0);
        leftCoin.DOLocalMove(new Vector3(0, -30, 0), 0.2f).OnComplete(
            () =>
            {
                SoundManage.Instance.SmallCoins();

                Destroy(leftCoin.gameObject);
            });


        Transform rightCoin = Instantiate(coins, coins2).transform;

        rightCoin.localPosition = new Vector3(170, -240, 0);
        rightCoin.DOLocalMove(new Vector3(0, -30, 0), 0.2f).OnComplete(
            () =>
            {
                Destroy(rightCoin.gameObject);
            });

        animTimes++;

        if (animTimes >= 10)
        {
            CancelInvoke("CoinsAnim");
        }
    }

    public void StopMatching()
    {
        SoundManage.Instance.BtnClick();

        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "ExitMatching");
    }

    public void LoginFacebook()
    {
        // Status 0 means no account is linked yet. Otherwise only a message is shown.
        if (GlobalVariable.currentPlayer.playerFacebookStatus == 0)
        {
            SoundManage.Instance.BtnClick();

            FunctionInterface.LoginFacebook();
        }
        else
        {
            EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "You've been logged in");
        }
    }

    public void ExitMatching()
    {
        SoundManage.Instance.PlayLobbyBGM();

        if (searchRoutine != null)
        {
            // Stops the running search, so a reply arriving later is never applied.
            StopCoroutine(searchRoutine);
            searchRoutine = null;
        }

        // A match already found is dropped too: the pending StopMatch, the coin bursts, the prize
        // count and StartGame stop, and the reveal is hidden, so the versus scene does not load.
        CancelInvoke();
        vsPanel.transform.Find("Coins").Find("Num").GetComponent<Text>().DOKill();
        StopAllCoroutines();
        vsPanel.transform.Find("Coins").gameObject.SetActive(false);
        vsPanel.transform.Find("VS").gameObject.SetActive(false);
        exitMatchingBtn.SetActive(true);

        worldMap.SetActive(false);
        vsPanel.SetActive(false);
        scenes.SetActive(true);

        // Slides the banners back and restores the arrows for the current page. Clearing isReady
        // then lets SceneChoose start a new match.
        Matching(false);

        isReady = false;
    }
}
