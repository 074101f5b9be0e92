/*
 * Tests the lobby in two halves: first, Play.Run drives the example with tap scripts and the test
 * checks its printed output and the saved GameData.txt; second, StartLobby builds the lobby in
 * this process and the tests raise events or call dialog methods directly. The static constructor
 * points the persistent data path at one fresh folder for the in-process tests. StartLobby resets
 * the player, the battle pass and its reward list, so each in-process test starts from the same
 * global state.
 */
using System.IO;
using System.Linq;
using com.unity3d.player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The lobby's dialogs and rewards: each job through the example as a player taps it, then the
/// rules they rest on, on the lobby built in this process.
/// </summary>
public class LobbyTests
{
    /// <summary>
    /// Reads the save file written into the run's data folder.
    /// </summary>
    static string Saved(string dir) { return File.ReadAllText(Path.Combine(dir, "GameData.txt")); }

    [Fact]
    public void SettingsAreSavedAndKept()
    {
        string dir = Play.NewDataFolder();
        // The check-in and pass preview dialogs are closed first, then both switches in Settings
        // are toggled.
        Play.Run(dir, "wait 2", "click Canvas/Dialogs/CheckIn/Close", "wait 2", "click Canvas/Dialogs/BattlePassPreview/Close", "wait 1",
            "click Canvas/Setting", "wait 1", "click Canvas/Dialogs/Setting/Music", "click Canvas/Dialogs/Setting/Sound");
        Assert.Contains("MUSIC _|_ False", Saved(dir));
        Assert.Contains("SOUND _|_ False", Saved(dir));
        // A second run on the same folder shows the saved setting is kept.
        Play.Run(dir, "wait 2");
        Assert.Contains("MUSIC _|_ False", Saved(dir));
    }

    [Fact]
    public void CheckInPaysDayOneOnceThenShowsThePreview()
    {
        string dir = Play.NewDataFolder();
        // The reward is shown right after check-in and the preview is looked for both before and
        // after 3.5 s.
        string output = Play.Run(dir, "wait 2", "click Canvas/Dialogs/CheckIn/CheckIn", "show Canvas/GameMessage/Money", "show Canvas/Dialogs/BattlePassPreview",
            "wait 3.5", "show Canvas/Dialogs/BattlePassPreview");
        Assert.Contains("Canvas/GameMessage/Money/Coin/Text: +100", output);
        // The preview is not up while the reward shows, and is up once the check-in has closed: only the first show misses it.
        Assert.Equal(new[] { "? show Canvas/Dialogs/BattlePassPreview: no active object at Canvas/Dialogs/BattlePassPreview" },
            output.Split('\n').Where(l => l.StartsWith("?")).Select(l => l.Trim()));
        Assert.Contains("\"playerCoins\":100", Saved(dir));
        // A second run on the same folder: check-in has already been paid today, so its button is
        // no longer active.
        output = Play.Run(dir, "wait 2", "click Canvas/Lobby/CheckIn", "wait 1", "click Canvas/Dialogs/CheckIn/CheckIn");
        Assert.Contains("? click Canvas/Dialogs/CheckIn/CheckIn: not an active button", output);
    }

    [Fact]
    public void BuyingThePassIsAnsweredUnpaid()
    {
        string dir = Play.NewDataFolder();
        string output = Play.Run(dir, "wait 2", "click Canvas/Dialogs/CheckIn/Close", "wait 2", "click Canvas/Dialogs/BattlePassPreview/Close", "wait 1",
            "click Canvas/Lobby/BattlePass", "wait 1", "click Canvas/Dialogs/BattlePassPreview/Buy", "wait 1", "click Canvas/Lobby/BattlePass");
        // The pay request goes out with a product id and price; with no pay result coming back,
        // the saved pass stays unpaid.
        Assert.Contains("[android] pay g7_tgba1805001.battlepass.399 3.99", output);
        Assert.Contains("\"passStatus\":false", Saved(dir));
    }

    [Fact]
    public void FreeCoinsAfterTheCooldown()
    {
        string dir = Play.NewDataFolder();
        // After the claim, the cooldown shows 03:00; after 179 s it reads 00:01, and 2 s later the
        // label is back to Free coins.
        string output = Play.Run(dir, "wait 2", "click Canvas/Lobby/FreeCoins", "show Canvas/GameMessage/Money", "show Canvas/Lobby/FreeCoins",
            "wait 179", "show Canvas/Lobby/FreeCoins", "wait 2", "show Canvas/Lobby/FreeCoins");
        Assert.Contains("[android] showVideoAD", output);
        Assert.Contains("Money/Coin/Text: +" + FunctionInterface.FREE_REWARD_COINS, output);
        Assert.Contains("FreeCoins/Time: 03:00", output);
        Assert.Contains("FreeCoins/Time: 00:01", output);
        Assert.Contains("FreeCoins/Time: Free coins", output);
    }

    [Fact]
    public void FacebookSignInHidesTheButton()
    {
        string dir = Play.NewDataFolder();
        // The second click fails because the button is hidden once the sign-in is done; the saved
        // status becomes 1.
        string output = Play.Run(dir, "wait 2", "click Canvas/Lobby/Global", "wait 1", "click Canvas/Modes/Competition/FacebookLogin", "wait 1",
            "click Canvas/Modes/Competition/FacebookLogin");
        Assert.Contains("[android] loginFacebook", output);
        Assert.Contains("? click Canvas/Modes/Competition/FacebookLogin: no active object", output);
        Assert.Contains("\"playerFacebookStatus\":1", Saved(dir));
    }

    [Fact]
    public void AdsTrackingAndExitReachTheAndroidSide()
    {
        // The script passes through More, a Personal trial game, the pause menu and Escape, so
        // each listed Android call and the quit appear in the output.
        string output = Play.Run(Play.NewDataFolder(), "wait 2", "click Canvas/More", "click Canvas/Lobby/Personal", "wait 1",
            "click Canvas/Dialogs/Trial/Play", "wait 3", "key F12", "click Canvas/Pause/Menu", "wait 2", "key Escape", "wait 1");
        foreach (string call in new[] { "showMoreGames", "trackEvent GameMode {\"GameScene\":\"Personal\"}", "showBanner",
            "showInterstitial Pause", "hideNativeAd", "hideBanner", "exitGame" })
            Assert.Contains("[android] " + call, output);
        Assert.Contains("Application.Quit", output);
    }

    // The rules, on the lobby built in this process.

    static LobbyTests() { Application.persistentDataPath = Play.NewDataFolder(); }

    /// <summary>The lobby loaded again over a saved player of level 1 with 1000 coins and 100 gems.</summary>
    static DialogBase StartLobby()
    {
        // Start-up time is run first, and only then is the player replaced and saved.
        Engine.Run(2);
        GlobalVariable.currentPlayer = new Player("Player", "", null, 1, 0, 100, 1000, 0, 0, 0, 0, 1);
        GameData.SetBool(GameKey.FIRST_RUN.ToString(), false);
        GameDataManger.SetPlayerInfo();
        Engine.RegisterScene(0, LobbyScene.Build);
        // Scene 0 is registered with the lobby builder and loaded again over the saved player.
        Engine.LoadScene(0);
        Engine.Run(0.1f);
        // Resets the pass and its reward list, which earlier tests may have changed.
        GlobalVariable.currentBattlePass = new BattlePass(false, 1, 0);
        GlobalVariable.battlePassRewardList.Clear();
        return Object.FindObjectOfType<DialogBase>();
    }

    static void Raise(EventsKey key, string data) { EventsManage.GetInstance().TriggerEvent(key, data); }

    [Fact]
    public void GameMessageCodesMoveTheRightAmountsAndSave()
    {
        DialogBase dialogs = StartLobby();
        Player p = GlobalVariable.currentPlayer;
        // Coins: 1000 + 10 − 20 + 10 + 10 = 1010; gems: 100 + 5 − 10 + 5 − 5 = 95.
        foreach (string code in new[] { "CA|10", "JA|5", "CD|20", "JD|10", "CAJA|10|5", "CAJD|10|5" })
            Raise(EventsKey.GameMoneyTips, code);
        Assert.Equal(1010, p.playerCoins);
        Assert.Equal(95, p.playerJewel);
        Raise(EventsKey.RefreshBattlePassReward, "CA|7");
        Raise(EventsKey.RefreshBattlePassReward, "JA|3");
        // Pass rewards add 7 coins and 3 gems and are saved, as read back: 1017 and 98.
        Assert.Equal(1017, GameDataManger.GetPlayerInfo().playerCoins);
        Assert.Equal(98, GameDataManger.GetPlayerInfo().playerJewel);
        // Item indices start at 0, so index 9 is shown as "Ball 10".
        foreach (string item in new[] { "BALL|9:Ball 10", "BALL|4:Ball 5", "PIN|2:Pin 3", "LANE|1:Lane 2" })
        {
            Raise(EventsKey.RefreshBattlePassReward, item.Split(':')[0]);
            Engine.Frame();
            Assert.Equal(item.Split(':')[1], GameObject.Find("Canvas/GameMessage/Reward/Bg/RewardModel/Text").GetComponent<Text>().text);
            // Only ball 10 has an effect; it goes with the next reward.
            Assert.Equal(item == "BALL|9:Ball 10" ? 1 : 0, GameObject.Find("Canvas/GameMessage/Reward/Bg/RewardModel/Icon").transform.childCount);
        }
        Raise(EventsKey.GameMessgae, "Lack of coins");
        Assert.Equal("Lack of coins", GameObject.Find("Canvas/GameMessage/Message/Content").GetComponent<Text>().text);

        // Experience 50 alone does not bring up the level-up dialog within 2 s.
        Raise(EventsKey.GameMoneyTips, "EA|50");
        Engine.Run(2);
        Assert.False(dialogs.levelUp.activeSelf);
        Raise(EventsKey.GameMoneyTips, "CAEA|3|50");
        // A further 50 experience raises the player to level 2, whose next level needs 300.
        Assert.Equal(2, p.playerLv);
        Assert.Equal(300, GlobalVariable.currentLevelUpExp);
        Engine.Run(2.5f);
        dialogs.levelUp.GetComponent<LevelUpDialog>().okBtn.GetComponent<Button>().onClick.Invoke();
        // Confirming level-up pays 100 coins on top of the 3 from the last code.
        Assert.Equal(1017 + 3 + 100, p.playerCoins);
    }

    [Fact]
    public void TheResultDialogShownAgainShowsAndPaysOnlyTheNewResult()
    {
        DialogBase dialogs = StartLobby();
        BattleResultDialog result = dialogs.result.GetComponent<BattleResultDialog>();
        Player p = GlobalVariable.currentPlayer;
        // A loss in lane 1 (half of 200 times its buff 0.01), a win, a loss in lane 0.
        foreach (int[] shown in new[] { new[] { 0, 1, 1 }, new[] { 1, 0, 200 }, new[] { 0, 0, 0 } })
        {
            // Loss in lane 1 pays half of 200 × 0.01 = 1 and shows coinsLose; a win in lane 0 pays
            // 200; a loss in lane 0 pays nothing and hides coinsLose.
            GlobalVariable.vsBattle = new Battle { rewardCoins = 200, battleResult = shown[0] };
            p.playerLaneIndex = shown[1];
            int coins = p.playerCoins;
            Raise(EventsKey.ShowDialog, "Result");
            Assert.Equal(shown[1] != 0, result.coinsLose.activeSelf);
            result.Ok();
            Engine.Run(0.5f);
            Assert.Equal(coins + shown[2], p.playerCoins);
        }
    }

    [Fact]
    public void ReusedPassRowsKeepOneBallEffect()
    {
        DialogBase dialogs = StartLobby();
        // The first claimable reward is level 86, ball 10 with its effect, so the list opens there each time.
        GlobalVariable.battlePassRewardList["86"] = new BattlePassReward(86, 1);
        for (int open = 0; open < 2; open++)
        {
            Raise(EventsKey.ShowDialog, "BattlePass");
            Engine.Run(1);
            dialogs.battlePass.GetComponent<BattlePassDialog>().CloseDialog();
            Engine.Run(1);
        }
        // Opening the pass twice leaves a single ball-10 effect clone among its rows.
        Assert.Single(dialogs.battlePass.GetComponentsInChildren<Transform>(true), t => t.name == "Effect9(Clone)");
    }

    [Fact]
    public void CheckInPaysEachKindOfReward()
    {
        DialogBase dialogs = StartLobby();
        CheckInDialog checkIn = dialogs.checkIn.GetComponent<CheckInDialog>();
        // Day 1 pays 10 gems (100 to 110) and saves day 2; day 3 unlocks ball 4; day 6 unlocks pin
        // 2.
        GlobalVariable.currentLoginDays = 1;
        checkIn.CheckIn();
        Assert.Equal(110, GlobalVariable.currentPlayer.playerJewel);
        Assert.Equal(2, GameDataManger.GetCheckInDay());
        GlobalVariable.currentLoginDays = 3;
        checkIn.CheckIn();
        Assert.Equal(1, GameDataManger.GetBallStatus(4).status);
        GlobalVariable.currentLoginDays = 6;
        checkIn.CheckIn();
        Assert.Equal(1, GameDataManger.GetPinStatus(2).status);
    }

    [Fact]
    public void APaidPassMovesOnWithTimeAndPaysItsRewards()
    {
        DialogBase dialogs = StartLobby();
        // Simulates the Android side reporting a successful purchase of the pass product.
        UnityPlayer.UnitySendMessage("FunctionInterface", "PayResult", "g7_tgba1805001.battlepass.399|1");
        Assert.True(GameDataManger.GetBattlePass().passStatus);
        Assert.Equal(1, GlobalVariable.battlePassRewardList["1"].rewardStatus);
        Image tips = GameObject.Find("Canvas/Lobby/BattlePass/Tips").GetComponent<Image>();
        Assert.True(tips.enabled);

        // Pass experience just under one level; one frame pushes it over, to level 2, whose reward
        // becomes claimable.
        GlobalVariable.battlePassExp = TimeManage.SECONDS_PER_LEVEL - 0.01f;
        Engine.Frame();
        Assert.Equal(2, GlobalVariable.currentBattlePass.passLevel);
        Assert.Equal(1, GameDataManger.GetBattlePassStatus()["2"].rewardStatus);

        // Level 3 is ball 5, owned already: its price in gems instead.
        GameDataManger.SetBallStatus(5, new BallModel(1));
        GlobalVariable.battlePassRewardList["3"] = new BattlePassReward(3, 1);
        GameObject.Find("Canvas").GetComponent<Lobby>().BattlePass();
        Engine.Run(1);
        Assert.StartsWith("Upgrade after", dialogs.battlePass.GetComponent<BattlePassDialog>().desc.text);
        // Claims every row whose Get button is enabled: 130 coins and 14 gems in all, plus ball
        // 5's unlock price in gems.
        foreach (BattlePassItem row in dialogs.battlePass.GetComponentsInChildren<BattlePassItem>())
        {
            Button get = row.transform.Find("Get").GetComponent<Button>();
            if (get.interactable) get.onClick.Invoke();
        }
        Assert.Equal(1000 + 130, GlobalVariable.currentPlayer.playerCoins);
        Assert.Equal(100 + 14 + ProductConfig.balls[5].unlockPrice, GlobalVariable.currentPlayer.playerJewel);
        // Level 3's reward now has status 2 after being claimed.
        Assert.Equal(2, GameDataManger.GetBattlePassStatus()["3"].rewardStatus);
    }
}
