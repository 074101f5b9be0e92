/*
 * Runs an eight-seat knockout championship screen. When championshipsLevel is 1 or lower, it
 * fetches random remote users, pads the field with generated players plus the current player,
 * shuffles them into seats and starts the local player's first match. Progress is kept in
 * GlobalVariable (championshipsLevel, championshipsPlayerList, championshipMyPlayerIndex).
 * Whenever the panel is enabled again, OnEnable redraws the bracket from that shared state and
 * continues with Semifinals, Final or the prize screen. Each round coroutine fills the bracket
 * slots, sets player1 and player2 of GlobalVariable.vsBattle, flashes the player's slot, shows the
 * matchup and then asks the Lobby to change scene. GoldBgReset and ExitMatching return the shared
 * state to level 1 with an empty list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Chamoionships : MonoBehaviour
{
    /// <summary>
    /// Overlay shown while waiting between steps; each round coroutine rewrites its status text,
    /// searchMaching, before showing it.
    /// </summary>
    public GameObject searchPlayer;
    public GameObject championshipResult;
    public GameObject battleInfo;
    public GameObject coins;
    public GameObject lobby;
    /// <summary>
    /// Both banners play forward on enable and backwards when the prize screen opens or the player
    /// exits.
    /// </summary>
    public DOTweenAnimation bottomBanner;
    public DOTweenAnimation topBanner;
    /// <summary>
    /// Parent for the coin clones spawned by CoinsAnim, so the coin start and end positions are
    /// local to it.
    /// </summary>
    public Transform gold;
    public Text searchMaching;
    /// <summary>
    /// Bracket columns. List seat i maps to level1Player[i], level2Player[i/2] and
    /// level3Player[i/4], so with eight seats these arrays need at least 8, 4 and 2 entries. Each
    /// slot needs "Name/Text", "Icon" and "Lose" children, and its parent needs a "Block" image.
    /// </summary>
    public GameObject[] level1Player;
    public GameObject[] level2Player;
    public GameObject[] level3Player;
    /// <summary>
    /// defaultIcon is drawn for players without a downloaded picture; noIcon is the empty look
    /// restored by GoldBgReset.
    /// </summary>
    public Sprite defaultIcon;
    public Sprite noIcon;

    /// <summary>
    /// Counts CoinsAnim calls since ChampionshipResult set it to zero; the tenth call stops the
    /// repeat.
    /// </summary>
    private int animTimes;
    
    private void Start ()
    {
    }
   
    // Update is called once per frame
    private void Update () 
    {
        // && binds tighter than ||, so this reads (Android and Escape) or F12, and F12 opens the
        // exit dialog on any platform. Like StopMatching, it raises the dialog event instead of
        // calling ExitMatching directly.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.F12))
        {
            SoundManage.Instance.BtnClick();
            EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "ExitMatching");
        }
    }

    private void OnEnable()
    {
        SoundManage.Instance.PlayChampionsBGM();
        bottomBanner.DOPlayForward();
        topBanner.DOPlayForward();
        // championshipsLevel picks the stage: 2 resumes at the semifinals, 3 at the final and 4 at
        // the prize. Each scene change leaves this panel and comes back, so the bracket UI is
        // rebuilt from GlobalVariable on every enable.
        if (GlobalVariable.championshipsLevel > 1)
        {
            switch (GlobalVariable.championshipsLevel)
            {
                case 2 :
                    // Rebuilds the first-round column from the saved list. Each list index is a
                    // fixed seat, so it must keep the order set by the shuffle in Matching.
                    for (var i = 0; i < GlobalVariable.championshipsPlayerList.Count ; i++)
                    {
                        var player = GlobalVariable.championshipsPlayerList[i];
                        level1Player[i].transform.Find("Name").Find("Text").GetComponent<Text>().text = player.playerName;
                        if (GlobalVariable.championshipsPlayerList[i].playerIcon != null)
                        {
                            level1Player[i].transform.Find("Icon").GetComponent<Image>().sprite =
                                Sprite.Create(player.playerIcon, new Rect(0, 0, player.playerIcon.width, player.playerIcon.height), new Vector2(0, 0));
                        }
                        else
                        {
                            level1Player[i].transform.Find("Icon").GetComponent<Image>().sprite = defaultIcon;
                        }
                    }
                    StartCoroutine(Semifinals());
                    break;
                // Draws round one, marks seats whose playerChampionshipLevel is still 1 as lost,
                // and copies any seat above 1 into its round-two slot; for example, seat 5 at
                // level 2 fills level2Player[2].
                case 3 :
                    for (var i = 0; i < GlobalVariable.championshipsPlayerList.Count ; i++)
                    {
                        var player = GlobalVariable.championshipsPlayerList[i];
                        level1Player[i].transform.Find("Name").Find("Text").GetComponent<Text>().text = player.playerName;
                        if (GlobalVariable.championshipsPlayerList[i].playerIcon != null)
                        {
                            level1Player[i].transform.Find("Icon").GetComponent<Image>().sprite =
                                Sprite.Create(player.playerIcon, new Rect(0, 0, player.playerIcon.width, player.playerIcon.height), new Vector2(0, 0));
                        }
                        else
                        {
                            level1Player[i].transform.Find("Icon").GetComponent<Image>().sprite = defaultIcon;
                        }
                        if (GlobalVariable.championshipsPlayerList[i].playerChampionshipLevel == 1)
                        {
                            level1Player[i].transform.Find("Lose").gameObject.SetActive(true);
                        }
                        if (GlobalVariable.championshipsPlayerList[i].playerChampionshipLevel > 1)
                        {
                            level2Player[i/2].transform.Find("Name").Find("Text").GetComponent<Text>().text = player.playerName;
                            if (GlobalVariable.championshipsPlayerList[i].playerIcon != null)
                            {
                                level2Player[i/2].transform.Find("Icon").GetComponent<Image>().sprite =
                                    Sprite.Create(player.playerIcon, new Rect(0, 0, player.playerIcon.width, player.playerIcon.height), new Vector2(0, 0));
                            }
                            else
                            {
                                level2Player[i/2].transform.Find("Icon").GetComponent<Image>().sprite = defaultIcon;
                            }
                        }
                    }
                    StartCoroutine(Final());
                    break;
                // Adds the third column on top of the level 3 drawing: a seat above level 2
                // reaches level3Player[i/4] (seat 6 goes to slot 1), and a seat at exactly level 3
                // gets the Lose mark there.
                case 4 :
                    for (var i = 0; i < GlobalVariable.championshipsPlayerList.Count ; i++)
                    {
                        var player = GlobalVariable.championshipsPlayerList[i];
                        level1Player[i].transform.Find("Name").Find("Text").GetComponent<Text>().text = player.playerName;
                        if (GlobalVariable.championshipsPlayerList[i].playerIcon != null)
                        {
                            level1Player[i].transform.Find("Icon").GetComponent<Image>().sprite =
                                Sprite.Create(player.playerIcon, new Rect(0, 0, player.playerIcon.width, player.playerIcon.height), new Vector2(0, 0));
                        }
                        else
                        {
                            level1Player[i].transform.Find("Icon").GetComponent<Image>().sprite = defaultIcon;
                        }

                        if (GlobalVariable.championshipsPlayerList[i].playerChampionshipLevel == 1)
                        {
                            level1Player[i].transform.Find("Lose").gameObject.SetActive(true);
                        }
                        if (GlobalVariable.championshipsPlayerList[i].playerChampionshipLevel > 1)
                        {
                            level2Player[i/2].transform.Find("Name").Find("Text").GetComponent<Text>().text = player.playerName;
                            if (GlobalVariable.championshipsPlayerList[i].playerIcon != null)
                            {
                                level2Player[i/2].transform.Find("Icon").GetComponent<Image>().sprite =
                                    Sprite.Create(player.playerIcon, new Rect(0, 0, player.playerIcon.width, player.playerIcon.height), new Vector2(0, 0));
                            }
                            else
                            {
                                level2Player[i/2].transform.Find("Icon").GetComponent<Image>().sprite = defaultIcon;
                            }
                            if (GlobalVariable.championshipsPlayerList[i].playerChampionshipLevel == 2)
                            {
                                level2Player[i/2].transform.Find("Lose").gameObject.SetActive(true);
                            }
                            if (GlobalVariable.championshipsPlayerList[i].playerChampionshipLevel > 2)
                            {
                                level3Player[i/4].transform.Find("Name").Find("Text").GetComponent<Text>().text = player.playerName;
                                if (GlobalVariable.championshipsPlayerList[i].playerIcon != null)
                                {
                                    level3Player[i/4].transform.Find("Icon").GetComponent<Image>().sprite =
                                        Sprite.Create(player.playerIcon, new Rect(0, 0, player.playerIcon.width, player.playerIcon.height), new Vector2(0, 0));
                                }
                                else
                                {
                                    level3Player[i/4].transform.Find("Icon").GetComponent<Image>().sprite = defaultIcon;
                                }
                                if (GlobalVariable.championshipsPlayerList[i].playerChampionshipLevel == 3)
                                {
                                    level3Player[i/4].transform.Find("Lose").gameObject.SetActive(true);
                                }
                            }
                        }
                    }
                    StartCoroutine(ChampionshipResult());
                    break;
           }
        }
        else
        {
            // The old list is dropped before Matching fills it, so entries left from an abandoned
            // run cannot shift the seat indexes.
            GlobalVariable.championshipsPlayerList.Clear();
            searchPlayer.SetActive(true);
            MatchingPlayers();
        }
    }

    private void OnDisable()
    {
    }
    

    private void MatchingPlayers()
    {
        StartCoroutine(Matching());
    }

    private void CoinsAnim()
    {
        // Each call spawns one coin at local (0,60) under gold and moves it to (115,560) in 0.2 s.
        // When the tween ends, the coin plays a coin sound and destroys itself.
        Transform coin = Object.Instantiate(coins, gold).transform;
        coin.localPosition = new Vector3(0, 60, 0);
        coin.DOLocalMove(new Vector3(115, 560, 0), 0.2f).OnComplete(() =>
        {
            SoundManage.Instance.SmallCoins();
            Destroy(coin.gameObject);
        });
        animTimes += 1;
        // ChampionshipResult starts the repeat with a 1 s delay and a 0.1 s interval, so the tenth
        // call lands about 1.9 s after the repeat begins. That call cancels the repeat, shows the
        // Back button and raises the money-tips event with its fixed payload.
        if (animTimes >= 10)
        {
            CancelInvoke("CoinsAnim");
            championshipResult.transform.Find("Back").gameObject.SetActive(true);
            EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "CA|30000");
        }
    }
    
    /// <summary>
    /// Timeline: the result panel opens and the banners reverse at once. After 2 s, Gold scales to
    /// 1 with a 0.3 s bounce and then turns on the particle effect. At 3 s, the counter resets and
    /// the coins begin. GoldBgReset zeroes the scale of the transform it is given, so the bounce
    /// can run again.
    /// </summary>
    private IEnumerator ChampionshipResult()
    {
        championshipResult.SetActive(true);
        bottomBanner.DOPlayBackwards();
        topBanner.DOPlayBackwards();
        yield return new WaitForSeconds(2);
        championshipResult.transform.Find("Gold").DOScale(1f, 0.3f).SetEase(Ease.OutBounce)
            .OnComplete(() =>
            {
                championshipResult.transform.Find("CoinsParticleCenter").gameObject.SetActive(true);
            });
        
        yield return new WaitForSeconds(1);
        animTimes = 0;
        InvokeRepeating("CoinsAnim", 1, 0.1f);
    }

    /// <summary>
    /// Waits a random 3 to 7 whole seconds (integer Random.Range excludes 8) before reading the
    /// round-one outcome from the list.
    /// </summary>
    private IEnumerator Semifinals()
    {
        searchPlayer.SetActive(true);
        searchMaching.text = "Waiting for the result...";
        yield return new WaitForSeconds(Random.Range(3,8));
        // A new Battle each round keeps either player from the previous round from carrying over.
        GlobalVariable.vsBattle = null;
        GlobalVariable.vsBattle = new Battle();

        // Level-1 seats get the Lose mark, and level-2 seats write into round-two slot i/2. Seats
        // 2 and 3 both map to level2Player[1], so only the one at level 2 writes there.
        for (var i = 0; i < GlobalVariable.championshipsPlayerList.Count ; i++)
        {
            var player = GlobalVariable.championshipsPlayerList[i];
            if (GlobalVariable.championshipsPlayerList[i].playerChampionshipLevel == 1)
            {
                level1Player[i].transform.Find("Lose").gameObject.SetActive(true);
            }
            if (GlobalVariable.championshipsPlayerList[i].playerChampionshipLevel == 2)
            {
                level2Player[i/2].transform.Find("Name").Find("Text").GetComponent<Text>().text = player.playerName;
                if (GlobalVariable.championshipsPlayerList[i].playerIcon != null)
                {
                    level2Player[i/2].transform.Find("Icon").GetComponent<Image>().sprite =
                                Sprite.Create(player.playerIcon, new Rect(0, 0, player.playerIcon.width, player.playerIcon.height), new Vector2(0, 0));
                }
                else
                {
                    level2Player[i/2].transform.Find("Icon").GetComponent<Image>().sprite = defaultIcon;
                }
            }
        }
        
        searchPlayer.SetActive(false);
        GlobalVariable.vsBattle.player1 = GlobalVariable.championshipsPlayerList[GlobalVariable.championshipMyPlayerIndex];
        // The opponent is searched in the local player's half: seat/4 is 0 for seats 0 to 3 and 1
        // for seats 4 to 7, so seat 5 scans 4 to 7. Any level-2 entry other than self becomes
        // player2. If several match, the last one scanned wins; if none match, player2 stays
        // unset.
        if ((GlobalVariable.championshipMyPlayerIndex / 4) > 0)
        {
            for (var i = 4; i < GlobalVariable.championshipsPlayerList.Count; i++)
            {
                if (i != GlobalVariable.championshipMyPlayerIndex)
                {
                    if (GlobalVariable.championshipsPlayerList[i].playerChampionshipLevel == 2)
                    {
                        GlobalVariable.vsBattle.player2 = GlobalVariable.championshipsPlayerList[i];
                    }
                }
            }
        }
        else
        {
            for (var i = 0 ; i < 4 ; i++)
            {
                if (i != GlobalVariable.championshipMyPlayerIndex)
                {
                    if (GlobalVariable.championshipsPlayerList[i].playerChampionshipLevel == 2)
                    {
                        GlobalVariable.vsBattle.player2 = GlobalVariable.championshipsPlayerList[i];
                    }
                }
            }
        }
        // Flashes the Block behind the round-two slot: a fade to 0.4 over 0.3 s with 8 yoyo loops
        // takes 2.4 s, and then the matchup panel opens. The 4 s wait runs alongside, so the panel
        // is visible for about 1.6 s before it is hidden.
        level2Player[GlobalVariable.championshipMyPlayerIndex/2].transform.parent.Find("Block").GetComponent<Image>().DOFade(0.4f, 0.3f).SetLoops(8, LoopType.Yoyo).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                battleInfo.SetActive(true);
                battleInfo.GetComponent<ChamoionshipsInfo>().ShowPlayer(GlobalVariable.vsBattle.player1,GlobalVariable.vsBattle.player2);
            });
        
        yield return new WaitForSeconds(4);
        battleInfo.SetActive(false);
        searchPlayer.SetActive(true);
        searchMaching.text = "Entering the game...";
        yield return new WaitForSeconds(3);
        // VSPlayerBattleIndex copies VSPlayerIndex, so the two must be set in this order.
        GlobalVariable.VSPlayerIndex = 1;
        GlobalVariable.VSPlayerBattleIndex = GlobalVariable.VSPlayerIndex;
        // The Lobby is found two parents up, so this panel must stay exactly two levels below the
        // Lobby object in the hierarchy.
        transform.parent.parent.GetComponent<Lobby>().ChangeScene(3);
    }

    /// <summary>
    /// Mirrors Semifinals one column further. Every level-2 entry is marked lost in round two, and
    /// level-3 entries fill level3Player[i/4]; for example, seat 4 goes to slot 1.
    /// </summary>
    private IEnumerator Final()
    {
        searchPlayer.SetActive(true);
        searchMaching.text = "Waiting for the result...";
        yield return new WaitForSeconds(Random.Range(3,8));
        GlobalVariable.vsBattle = null;
        GlobalVariable.vsBattle = new Battle();

        for (var i = 0; i < GlobalVariable.championshipsPlayerList.Count ; i++)
        {
            var player = GlobalVariable.championshipsPlayerList[i];
            if (GlobalVariable.championshipsPlayerList[i].playerChampionshipLevel == 2)
            {
                level2Player[i/2].transform.Find("Name").Find("Text").GetComponent<Text>().text = player.playerName;
                level2Player[i/2].transform.Find("Lose").gameObject.SetActive(true);
                if (GlobalVariable.championshipsPlayerList[i].playerIcon != null)
                {
                    level2Player[i/2].transform.Find("Icon").GetComponent<Image>().sprite =
                        Sprite.Create(player.playerIcon, new Rect(0, 0, player.playerIcon.width, player.playerIcon.height), new Vector2(0, 0));
                }
                else
                {
                    level2Player[i/2].transform.Find("Icon").GetComponent<Image>().sprite = defaultIcon;
                }
            }
            if (GlobalVariable.championshipsPlayerList[i].playerChampionshipLevel == 3)
            {
                level3Player[i/4].transform.Find("Name").Find("Text").GetComponent<Text>().text = player.playerName;
                if (GlobalVariable.championshipsPlayerList[i].playerIcon != null)
                {
                    level3Player[i/4].transform.Find("Icon").GetComponent<Image>().sprite =
                        Sprite.Create(player.playerIcon, new Rect(0, 0, player.playerIcon.width, player.playerIcon.height), new Vector2(0, 0));
                }
                else
                {
                    level3Player[i/4].transform.Find("Icon").GetComponent<Image>().sprite = defaultIcon;
                }
            }
        }
        searchPlayer.SetActive(false);
        GlobalVariable.vsBattle.player1 = GlobalVariable.championshipsPlayerList[GlobalVariable.championshipMyPlayerIndex];
        // The final opponent is any level-3 entry other than self anywhere in the list, with no
        // half check. If several match, the last one scanned wins.
        for (var i = 0; i < GlobalVariable.championshipsPlayerList.Count; i++)
        {
            if (GlobalVariable.championshipsPlayerList[i].playerChampionshipLevel == 3)
            {
                if (i != GlobalVariable.championshipMyPlayerIndex)
                {
                    GlobalVariable.vsBattle.player2 = GlobalVariable.championshipsPlayerList[i];
                }
            }
        }
        // Same flash and 4 s timing as the semifinals, on the local player's round-three slot
        // (seat/4).
        level3Player[GlobalVariable.championshipMyPlayerIndex/4].transform.parent.Find("Block").GetComponent<Image>().DOFade(0.4f, 0.3f).SetLoops(8, LoopType.Yoyo).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                battleInfo.SetActive(true);
                battleInfo.GetComponent<ChamoionshipsInfo>().ShowPlayer(GlobalVariable.vsBattle.player1,GlobalVariable.vsBattle.player2);
            });
        
        yield return new WaitForSeconds(4);
        battleInfo.SetActive(false);
        searchPlayer.SetActive(true);
        searchMaching.text = "Entering the game...";
        yield return new WaitForSeconds(3);
        GlobalVariable.VSPlayerIndex = 1;
        GlobalVariable.VSPlayerBattleIndex = GlobalVariable.VSPlayerIndex;
        transform.parent.parent.GetComponent<Lobby>().ChangeScene(3);
    }

    /// <summary>
    /// Requests 4 to 7 random users (integer Random.Range excludes 8) and downloads each user's
    /// picture. A failed picture, or a user with the local Facebook id, becomes a generated
    /// "Player" entry instead, so each result adds exactly one list entry.
    /// </summary>
    private IEnumerator Matching()
    {
        searchMaching.text = "Matching players...";
        
        yield return new WaitForSeconds(1);
        var facebookPersonNum = Random.Range(4, 8);
        var url = GlobalVariable.serverUrl + "/v1/facebookUsers/selectRandom?userCount=";
        var request = UnityWebRequest.Get(url + facebookPersonNum);
        // The coroutine resumes when the request completes. A 200 status is the only path that
        // builds the bracket.
        yield return request.Send();

        if (request.responseCode == 200)
        {
            var resultData = request.downloadHandler.text;
            request.Dispose();
            var data = JsonMapper.ToObject(resultData);

            for (var i = 0 ; i < facebookPersonNum; i++)
            {
                // Entries are read by position from data.resultObject, so the loop expects at
                // least facebookPersonNum entries in that array.
                var facebookId = (string)data["data"]["resultObject"][i]["facebookId"];
                var username = (string)data["data"]["resultObject"][i]["username"];
                // The local user is skipped here because they are added once, after padding. A
                // generated entry takes their place so the count still matches.
                if (GlobalVariable.currentPlayer.playerFBId != facebookId)
                {
                    var www = UnityWebRequest.GetTexture(GlobalVariable.pictureUrl + facebookId + "/picture?type=normal");
                    // 15 s timeout. On error, the entry becomes a generated level-1 player with
                    // coins of Random.Range(5, lv*10)*100; a local level of 3 gives 500 to 2900.
                    www.timeout = 15;
                    yield return www.Send();
                    if (www.isError)
                    {
                        www.Dispose();
                        GlobalVariable.championshipsPlayerList.Add(new Player("Player",null, null,
                            GlobalVariable.currentPlayer.playerLv + Random.Range(0, 3), 0, 0,
                            Random.Range(5, GlobalVariable.currentPlayer.playerLv * 10) * 100, Random.Range(0, 20),
                            Random.Range(0, 20), Random.Range(0, 20), 0, 1));
                        continue;
                    }

                    // LoadImage replaces the 100x100 placeholder size with the decoded image's
                    // size. Clamp stops edge pixels from wrapping when the texture is drawn as a
                    // sprite.
                    var tex = new Texture2D(100, 100) {wrapMode = TextureWrapMode.Clamp};
                    tex.LoadImage(www.downloadHandler.data);
                    www.Dispose();

                    var player = new Player();
                    player.playerName = username;
                    player.playerIcon = tex;
                    // Remote players get the local level plus 0 to 2, coins of 1000 to 299900 in
                    // steps of 100, and ball, lane and pin indexes of 0 to 19. Championship level
                    // 1 marks them as round-one entrants.
                    player.playerLv = GlobalVariable.currentPlayer.playerLv + Random.Range(0, 3);
                    player.playerCoins = Random.Range(10, 3000) * 100;
                    player.playerBallIndex = Random.Range(0, 20);
                    player.playerLaneIndex = Random.Range(0, 20);
                    player.playerPinIndex = Random.Range(0, 20);
                    player.playerFBId = facebookId;
                    player.playerChampionshipLevel = 1;
                    GlobalVariable.championshipsPlayerList.Add(player);
                }
                else
                {
                    var player = new Player("Player",null, null,
                        GlobalVariable.currentPlayer.playerLv + Random.Range(0, 3), 0, 0,
                        Random.Range(5, GlobalVariable.currentPlayer.playerLv * 10) * 100, Random.Range(0, 20),
                        Random.Range(0, 20), Random.Range(0, 20), 0, 1);
                    GlobalVariable.championshipsPlayerList.Add(player);
                }
            }

            searchMaching.text = "Matching success";
            
            yield return new WaitForSeconds(2);
            searchMaching.text = "Assign players...";
            var listCount = GlobalVariable.championshipsPlayerList.Count;
            // listCount is read once, so padding adds 7 minus listCount entries: 4 fetched gives 3
            // generated, and 7 fetched gives none. Adding the local player then makes 8 seats.
            for (var i = 0; i <  7 - listCount ; i++)
            {
                var player = new Player("Player",null, null,
                    GlobalVariable.currentPlayer.playerLv + Random.Range(0, 3), 0, 0,
                    Random.Range(10, GlobalVariable.currentPlayer.playerLv * 10) * 100, Random.Range(0, 20),
                    Random.Range(0, 20), Random.Range(0, 20), 0, 1);
                GlobalVariable.championshipsPlayerList.Add(player);
            }
            GlobalVariable.championshipsPlayerList.Add(GlobalVariable.currentPlayer);
            // The shuffle decides the seats. From here on, the list order is the bracket and later
            // rounds index into it.
            GlobalVariable.championshipsPlayerList = Utils.GetRandomList(GlobalVariable.championshipsPlayerList);
            
            for (var i = 0; i < GlobalVariable.championshipsPlayerList.Count ; i++)
            {
                var player = GlobalVariable.championshipsPlayerList[i];
                level1Player[i].transform.Find("Name").Find("Text").GetComponent<Text>().text = player.playerName;
                if (GlobalVariable.championshipsPlayerList[i].playerIcon != null)
                {
                    level1Player[i].transform.Find("Icon").GetComponent<Image>().sprite =
                        Sprite.Create(player.playerIcon, new Rect(0, 0, player.playerIcon.width, player.playerIcon.height), new Vector2(0, 0));
                }
                else
                {
                    level1Player[i].transform.Find("Icon").GetComponent<Image>().sprite = defaultIcon;
                }
            }
            
            yield return new WaitForSeconds(1);
            searchPlayer.SetActive(false);
            // The local player's seat is located after the shuffle. Semifinals and Final reuse
            // this index to pick slots and opponents.
            GlobalVariable.championshipMyPlayerIndex = GlobalVariable.championshipsPlayerList.IndexOf(GlobalVariable.currentPlayer);
            GlobalVariable.vsBattle = null;
            GlobalVariable.vsBattle = new Battle();
            GlobalVariable.vsBattle.player1 = GlobalVariable.championshipsPlayerList[GlobalVariable.championshipMyPlayerIndex];
            // Round one pairs adjacent seats (0-1, 2-3, 4-5, 6-7): an even seat plays seat+1 and
            // an odd seat plays seat-1. For example, seat 6 faces 7 and seat 3 faces 2.
            GlobalVariable.vsBattle.player2 =
                GlobalVariable.championshipsPlayerList[
                    GlobalVariable.championshipMyPlayerIndex % 2 == 0 ? GlobalVariable.championshipMyPlayerIndex + 1 : GlobalVariable.championshipMyPlayerIndex - 1];

            // Same flash as later rounds, on the local player's round-one slot, with the matchup
            // panel opening after 2.4 s.
            level1Player[GlobalVariable.championshipMyPlayerIndex].transform.parent.Find("Block").GetComponent<Image>().DOFade(0.4f, 0.3f).SetLoops(8, LoopType.Yoyo).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    battleInfo.SetActive(true);
                    battleInfo.GetComponent<ChamoionshipsInfo>().ShowPlayer(GlobalVariable.vsBattle.player1,GlobalVariable.vsBattle.player2);
                });

            yield return new WaitForSeconds(4);
            battleInfo.SetActive(false);
            searchPlayer.SetActive(true);
            searchMaching.text = "Entering the game...";
            yield return new WaitForSeconds(3);
            GlobalVariable.VSPlayerIndex = 1;
            GlobalVariable.VSPlayerBattleIndex = GlobalVariable.VSPlayerIndex;
            transform.parent.parent.GetComponent<Lobby>().ChangeScene(3);
            
        }
        else
        {
            // Any non-200 response disposes the request and starts a new Matching after 2 s. This
            // repeats for as long as the server keeps failing.
            request.Dispose();
            searchMaching.text = "Matching Failed...";
            yield return new WaitForSeconds(2);
            StartCoroutine(Matching());
        }
    }

    /// <summary>
    /// Zeroes the scale of the given transform so the next prize bounce starts from nothing. It
    /// then puts the shared state back to level 1 with an empty list, and clears every slot in all
    /// three columns to noIcon, an empty name and no Lose mark.
    /// </summary>
    public void GoldBgReset(Transform obj)
    {
        obj.localScale = Vector3.zero;
        GlobalVariable.championshipsLevel = 1;
        SoundManage.Instance.PlayLobbyBGM();
        GlobalVariable.championshipsPlayerList.Clear();
        for (var i = 0; i < level1Player.Length ; i++)
        {
            level1Player[i].transform.Find("Lose").gameObject.SetActive(false);
            level1Player[i].transform.Find("Icon").GetComponent<Image>().sprite = noIcon;
            level1Player[i].transform.Find("Name").Find("Text").GetComponent<Text>().text = string.Empty;
        }
        for (var i = 0; i < level2Player.Length ; i++)
        {
            level2Player[i].transform.Find("Lose").gameObject.SetActive(false);
            level2Player[i].transform.Find("Icon").GetComponent<Image>().sprite = noIcon;
            level2Player[i].transform.Find("Name").Find("Text").GetComponent<Text>().text = string.Empty;
        }
        for (var i = 0; i < level3Player.Length ; i++)
        {
            level3Player[i].transform.Find("Lose").gameObject.SetActive(false);
            level3Player[i].transform.Find("Icon").GetComponent<Image>().sprite = noIcon;
            level3Player[i].transform.Find("Name").Find("Text").GetComponent<Text>().text = string.Empty;
        }
    }
    
    /// <summary>
    /// Does no teardown itself. It only plays the click and raises the same exit-dialog event as
    /// the back key in Update.
    /// </summary>
    public void StopMatching()
    {
        SoundManage.Instance.BtnClick();
        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "ExitMatching");
    }

    /// <summary>
    /// The level and list are reset before the panel is hidden, so the next enable goes through the
    /// fresh Matching branch of OnEnable. The banners then reverse and the lobby object is shown
    /// again.
    /// </summary>
    public void ExitMatching()
    {
        SoundManage.Instance.PlayLobbyBGM();
        GlobalVariable.championshipsLevel = 1;
        GlobalVariable.championshipsPlayerList.Clear();
        StopCoroutine(Matching());
        searchPlayer.SetActive(false);
        gameObject.SetActive(false);
        bottomBanner.DOPlayBackwards();
        topBanner.DOPlayBackwards();
        lobby.SetActive(true);
    }
}
