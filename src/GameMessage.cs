/*
 * Shows three kinds of short-lived UI pop-ups in response to EventsManage events: a plain text
 * message, a money or experience change tip, and a battle-pass reward panel. The handlers are
 * attached in OnEnable and detached in OnDisable, so they run only while this component is
 * enabled. The money and reward handlers split a pipe-separated string whose first field is a
 * code. That code picks which icons to show and which currentPlayer totals to change; the handler
 * then raises RefreshPlayerInfo and calls GameDataManger.SetPlayerInfo. The text and money tips
 * animate with DOTween sequences that fade in, hold for one second, fade out, then hide the object
 * and reset its position. Experience gains that pass the level threshold schedule LevelUp, which
 * asks for the level-up dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GameMessage : MonoBehaviour {
    /// <summary>
    /// Text pop-up group; Message expects a child named "Content" with a Text component and drives
    /// this group's alpha and local Y.
    /// </summary>
    public CanvasGroup messageObject;

    /// <summary>
    /// Money tip group; MoneyTips expects children "Coin", "Jewel" and "Exp", each with a "Text"
    /// child, and toggles them per code.
    /// </summary>
    public CanvasGroup moneyObject;

    /// <summary>
    /// Reward panel; RewardTips expects a "Boom" particle child and a "Bg" child holding
    /// "RewardCoins", "RewardGems" and "RewardModel".
    /// </summary>
    public GameObject rewardObject;

    /// <summary>
    /// Ball effect instance spawned under the reward icon. Ball, pin and lane rewards destroy it
    /// before showing their own icon, so at most one stays under the icon.
    /// </summary>
    private GameObject effectObject;

    /// <summary>
    /// The money tip's running pop-up, killed when the next tip starts so its end does not hide
    /// the new one.
    /// </summary>
    private Sequence moneySequence;

    private static Dictionary<string, int> cn;
    /// <summary>
    /// Subscribes the three handlers. OnDisable removes the same delegates, so a disabled object
    /// stops reacting to these events.
    /// </summary>
    private void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.GameMessgae, Message);
        EventsManage.GetInstance().AttachEvent(EventsKey.GameMoneyTips, MoneyTips);
        EventsManage.GetInstance().AttachEvent(EventsKey.RefreshBattlePassReward, RewardTips);
    }
    private void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.GameMessgae, Message);
        EventsManage.GetInstance().DetachEvent(EventsKey.GameMoneyTips, MoneyTips);
        EventsManage.GetInstance().DetachEvent(EventsKey.RefreshBattlePassReward, RewardTips);
    }
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Puts data's text in Content and plays a 1.6 s sequence. From 0 to 0.3 s it fades to alpha 1
    /// while moving to local y -250. It holds until 1.3 s, then fades out while moving to -200. On
    /// completion it hides the group and resets the anchored position to (0, -350), ready for the
    /// next message.
    /// </summary>
    private void Message(object data) {
        messageObject.gameObject.SetActive(true);
        messageObject.transform.Find("Content").GetComponent<Text>().text = data.ToString();
        Sequence enterSequence = DOTween.Sequence();
        enterSequence.Append(messageObject.DOFade(1, 0.3f));
        enterSequence.Insert(0, messageObject.transform.DOLocalMoveY(-250, 0.3f).SetEase(Ease.OutCirc));
        enterSequence.AppendInterval(1);
        enterSequence.Append(messageObject.DOFade(0, 0.3f));
        enterSequence.Insert(1.3f, messageObject.transform.DOLocalMoveY(-200, 0.3f).SetEase(Ease.InCirc));
        enterSequence.OnComplete(() => {
            messageObject.gameObject.SetActive(false);
            messageObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -350);
        });
    }
    /// <summary>
    /// Expects "CODE|value" or "CODE|value|value". CA adds coins and JA adds jewels. CAJA adds
    /// both, taking coins from fields[1] and jewels from fields[2]. BALL, PIN and LANE show the
    /// model slot using the ProductConfig entry at index fields[1]. For example, "CAJA|100|5" shows
    /// +100 and +5 and adds 100 coins and 5 jewels. An unknown code changes nothing but still plays
    /// the effect and sound and calls SetPlayerInfo.
    /// </summary>
    private void RewardTips(object data)
    {

        rewardObject.SetActive(true);
        rewardObject.transform.Find("Boom").GetComponent<ParticleSystem>().Play();

        SoundManage.Instance.BattleReward();

        // A missing field throws IndexOutOfRangeException and a non-numeric amount makes int.Parse
        // throw. Either way the method stops before SetPlayerInfo, possibly after the panel was
        // already changed.
        string[] fields = data.ToString().Split('|');

        switch (fields[0])
        {
            case "CA":
                rewardObject.transform.Find("Bg").Find("RewardCoins").gameObject.SetActive(true);
                rewardObject.transform.Find("Bg").Find("RewardGems").gameObject.SetActive(false);
                rewardObject.transform.Find("Bg").Find("RewardModel").gameObject.SetActive(false);
                rewardObject.transform.Find("Bg").Find("RewardCoins").Find("Text").GetComponent<Text>().text = "+" + fields[1];
                GlobalVariable.currentPlayer.playerCoins += int.Parse(fields[1]);
                // The "Coin" argument tells RefreshPlayerInfo listeners which total changed.
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Coin");
                break;
            case "JA":
                rewardObject.transform.Find("Bg").Find("RewardCoins").gameObject.SetActive(false);
                rewardObject.transform.Find("Bg").Find("RewardGems").gameObject.SetActive(true);
                rewardObject.transform.Find("Bg").Find("RewardModel").gameObject.SetActive(false);
                rewardObject.transform.Find("Bg").Find("RewardGems").Find("Text").GetComponent<Text>().text = "+" + fields[1];
                GlobalVariable.currentPlayer.playerJewel += int.Parse(fields[1]);
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Jewel");
                break;
            case "CAJA":
                rewardObject.transform.Find("Bg").Find("RewardCoins").gameObject.SetActive(true);
                rewardObject.transform.Find("Bg").Find("RewardGems").gameObject.SetActive(true);
                rewardObject.transform.Find("Bg").Find("RewardModel").gameObject.SetActive(false);
                rewardObject.transform.Find("Bg").Find("RewardCoins").Find("Text").GetComponent<Text>().text = "+" + fields[1];
                rewardObject.transform.Find("Bg").Find("RewardGems").Find("Text").GetComponent<Text>().text = "+" + fields[2];
                GlobalVariable.currentPlayer.playerCoins += int.Parse(fields[1]);
                GlobalVariable.currentPlayer.playerJewel += int.Parse(fields[2]);
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Coin");
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Jewel");
                break;
            case "BALL":
                rewardObject.transform.Find("Bg").Find("RewardCoins").gameObject.SetActive(false);
                rewardObject.transform.Find("Bg").Find("RewardGems").gameObject.SetActive(false);
                rewardObject.transform.Find("Bg").Find("RewardModel").gameObject.SetActive(true);

                Image ballIcon = rewardObject.transform.Find("Bg").Find("RewardModel").Find("Icon").GetComponent<Image>();
                // Simple type makes SetNativeSize below size the image to its sprite.
                ballIcon.type = Image.Type.Simple;
                rewardObject.transform.Find("Bg").Find("RewardModel").Find("Text").GetComponent<Text>().text = ProductConfig.balls[int.Parse(fields[1])].ballName;

                // A ball with an effect name hides the static icon image and instead spawns the
                // prefab Resources "Ball2DEffect/<effectName>", parented to the icon's
                // RectTransform so it sits where the icon was.
                if (ProductConfig.balls[int.Parse(fields[1])].effectName.Length > 0)
                {
                    ballIcon.enabled = false;
                    // Removes the effect left by an earlier ball reward so repeated ball rewards
                    // do not stack instances.
                    if (effectObject != null)
                    {
                        Destroy(effectObject);
                        effectObject = null;
                    }
                    effectObject = Instantiate(Resources.Load<GameObject>("Ball2DEffect/" + ProductConfig.balls[int.Parse(fields[1])].effectName), ballIcon.rectTransform);
                   
                }
                else
                {
                    if (effectObject != null)
                    {
                        Destroy(effectObject);
                        effectObject = null;
                    }
                    // Re-enabled because an earlier effect ball may have disabled this Image.
                    ballIcon.enabled = true;
                    ballIcon.sprite = ProductConfig.balls[int.Parse(fields[1])].ballIcon;
                    ballIcon.SetNativeSize();
                }
                
                break;

            case "PIN":
                rewardObject.transform.Find("Bg").Find("RewardCoins").gameObject.SetActive(false);
                rewardObject.transform.Find("Bg").Find("RewardGems").gameObject.SetActive(false);
                rewardObject.transform.Find("Bg").Find("RewardModel").gameObject.SetActive(true);
                rewardObject.transform.Find("Bg").Find("RewardModel").Find("Icon").gameObject.SetActive(true);
                Image pinIcon = rewardObject.transform.Find("Bg").Find("RewardModel").Find("Icon").GetComponent<Image>();
                rewardObject.transform.Find("Bg").Find("RewardModel").Find("Text").GetComponent<Text>().text = ProductConfig.pins[int.Parse(fields[1])].pinName;

                // Pin and lane rewards also clear any leftover ball effect, which would otherwise
                // stay over their icon.
                if (effectObject != null)
                {
                    Destroy(effectObject);
                    effectObject = null;
                }

                // Re-enabled for the same reason as in the ball branch: an effect ball may have
                // disabled the shared Icon image.
                pinIcon.enabled = true;
                pinIcon.sprite = ProductConfig.pins[int.Parse(fields[1])].pinIcon;
                pinIcon.SetNativeSize();

                break;

            case "LANE":
                rewardObject.transform.Find("Bg").Find("RewardCoins").gameObject.SetActive(false);
                rewardObject.transform.Find("Bg").Find("RewardGems").gameObject.SetActive(false);
                rewardObject.transform.Find("Bg").Find("RewardModel").gameObject.SetActive(true);
                rewardObject.transform.Find("Bg").Find("RewardModel").Find("Icon").gameObject.SetActive(true);
                Image laneIcon = rewardObject.transform.Find("Bg").Find("RewardModel").Find("Icon").GetComponent<Image>();
                rewardObject.transform.Find("Bg").Find("RewardModel").Find("Text").GetComponent<Text>().text = ProductConfig.lanes[int.Parse(fields[1])].laneName;

                if (effectObject != null)
                {
                    Destroy(effectObject);
                    effectObject = null;
                }

                laneIcon.enabled = true;
                laneIcon.sprite = ProductConfig.lanes[int.Parse(fields[1])].laneIcon;
                laneIcon.SetNativeSize();

                break;

        }

        // Runs after every branch, including model rewards that change no currency.
        GameDataManger.SetPlayerInfo();
    }

    /// <summary>
    /// Reads the code letters in pairs: C is coins, J is jewels and E is experience; A adds and D
    /// subtracts. Amounts come in as positive numbers and the sign comes from the code. Two-pair
    /// codes read fields[1] then fields[2] in that order. For example, "CAJD|50|3" shows +50 coins
    /// and -3 jewels. An unknown code changes no totals, but the sound, SetPlayerInfo and animation
    /// still run with whatever children were left active.
    /// </summary>
    private void MoneyTips(object data)
    {
        moneyObject.gameObject.SetActive(true);

        string[] fields = data.ToString().Split('|');

        switch (fields[0])
        {
            case "CA":
                moneyObject.transform.Find("Coin").gameObject.SetActive(true);
                moneyObject.transform.Find("Jewel").gameObject.SetActive(false);
                moneyObject.transform.Find("Exp").gameObject.SetActive(false);
                moneyObject.transform.Find("Coin").Find("Text").GetComponent<Text>().text = "+" + fields[1];
                GlobalVariable.currentPlayer.playerCoins += int.Parse(fields[1]);
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Coin");
                break;
            case "JA":
                moneyObject.transform.Find("Jewel").gameObject.SetActive(true);
                moneyObject.transform.Find("Coin").gameObject.SetActive(false);
                moneyObject.transform.Find("Exp").gameObject.SetActive(false);
                moneyObject.transform.Find("Jewel").Find("Text").GetComponent<Text>().text = "+" + fields[1];
                GlobalVariable.currentPlayer.playerJewel += int.Parse(fields[1]);
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Jewel");
                break;
            case "EA":
                moneyObject.transform.Find("Exp").gameObject.SetActive(true);
                moneyObject.transform.Find("Coin").gameObject.SetActive(false);
                moneyObject.transform.Find("Jewel").gameObject.SetActive(false);
                moneyObject.transform.Find("Exp").Find("Text").GetComponent<Text>().text = "+" + fields[1];
                GlobalVariable.currentPlayer.playerExp += int.Parse(fields[1]);
                // Each pass raises the level and recomputes the threshold, so one large gain can
                // cross several levels. For example, a threshold of 100, then 300, then a value
                // above 340 means exp 340 gives two levels. The loop ends only once
                // Utils.GetNextLevelExp returns a value above playerExp.
                while (GlobalVariable.currentPlayer.playerExp >= GlobalVariable.currentLevelUpExp)
                {
                    GlobalVariable.currentPlayer.playerLv += 1;
                    // Scheduled once per level gained, so several level-ups queue several LevelUp
                    // calls, all 1.5 s later, after the tip has faded.
                    Invoke("LevelUp", 1.5f);
                    GlobalVariable.currentLevelUpExp = Utils.GetNextLevelExp(GlobalVariable.currentPlayer.playerLv);
                }
                // Raised after the loop so listeners see the final level and threshold.
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Exp");
                break;
            case "CD":
                moneyObject.transform.Find("Coin").gameObject.SetActive(true);
                moneyObject.transform.Find("Jewel").gameObject.SetActive(false);
                moneyObject.transform.Find("Exp").gameObject.SetActive(false);
                moneyObject.transform.Find("Coin").Find("Text").GetComponent<Text>().text = "-" + fields[1];
                GlobalVariable.currentPlayer.playerCoins -= int.Parse(fields[1]);
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Coin");
                break;
            case "JD":
                moneyObject.transform.Find("Jewel").gameObject.SetActive(true);
                moneyObject.transform.Find("Coin").gameObject.SetActive(false);
                moneyObject.transform.Find("Exp").gameObject.SetActive(false);
                moneyObject.transform.Find("Jewel").Find("Text").GetComponent<Text>().text = "-" + fields[1];
                GlobalVariable.currentPlayer.playerJewel -= int.Parse(fields[1]);
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Jewel");
                break;
            case "CAJA":
                moneyObject.transform.Find("Coin").gameObject.SetActive(true);
                moneyObject.transform.Find("Jewel").gameObject.SetActive(true);
                moneyObject.transform.Find("Exp").gameObject.SetActive(false);
                moneyObject.transform.Find("Coin").Find("Text").GetComponent<Text>().text = "+" + fields[1];
                moneyObject.transform.Find("Jewel").Find("Text").GetComponent<Text>().text = "+" + fields[2];
                GlobalVariable.currentPlayer.playerCoins += int.Parse(fields[1]);
                GlobalVariable.currentPlayer.playerJewel += int.Parse(fields[2]);
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Coin");
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Jewel");
                break;
            case "CAJD":
                moneyObject.transform.Find("Coin").gameObject.SetActive(true);
                moneyObject.transform.Find("Jewel").gameObject.SetActive(true);
                moneyObject.transform.Find("Exp").gameObject.SetActive(false);
                moneyObject.transform.Find("Coin").Find("Text").GetComponent<Text>().text = "+" + fields[1];
                moneyObject.transform.Find("Jewel").Find("Text").GetComponent<Text>().text = "-" + fields[2];
                GlobalVariable.currentPlayer.playerCoins += int.Parse(fields[1]);
                GlobalVariable.currentPlayer.playerJewel -= int.Parse(fields[2]);
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Coin");
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Jewel");
                break;
            case "CAEA":
                moneyObject.transform.Find("Coin").gameObject.SetActive(true);
                moneyObject.transform.Find("Jewel").gameObject.SetActive(false);
                moneyObject.transform.Find("Exp").gameObject.SetActive(true);
                moneyObject.transform.Find("Coin").Find("Text").GetComponent<Text>().text = "+" + fields[1];
                moneyObject.transform.Find("Exp").Find("Text").GetComponent<Text>().text = "+" + fields[2];
                GlobalVariable.currentPlayer.playerCoins += int.Parse(fields[1]);
                GlobalVariable.currentPlayer.playerExp += int.Parse(fields[2]);
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Coin");
                // Same multi-level loop as the EA case, applied to the experience in fields[2].
                while (GlobalVariable.currentPlayer.playerExp >= GlobalVariable.currentLevelUpExp)
                {
                    GlobalVariable.currentPlayer.playerLv += 1;
                    Invoke("LevelUp", 1.5f);
                    GlobalVariable.currentLevelUpExp = Utils.GetNextLevelExp(GlobalVariable.currentPlayer.playerLv);
                }
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Exp");
                break;

        }

        // Sound and SetPlayerInfo run for every call, whatever the code.
        SoundManage.Instance.CoinsChange();

        GameDataManger.SetPlayerInfo();

        if (moneySequence != null)
        {
            moneySequence.Kill();
        }
        // Stored so the next call can kill it. The timings match Message, but the positions are
        // -150 in and -100 out, with a reset to (0, -300).
        Sequence enterSequence = moneySequence = DOTween.Sequence();
        enterSequence.Append(moneyObject.DOFade(1, 0.3f));
        enterSequence.Insert(0, moneyObject.transform.DOLocalMoveY(-150, 0.3f).SetEase(Ease.OutCirc));
        enterSequence.AppendInterval(1);
        enterSequence.Append(moneyObject.DOFade(0, 0.3f));
        enterSequence.Insert(1.3f, moneyObject.transform.DOLocalMoveY(-100, 0.3f).SetEase(Ease.InCirc));
        enterSequence.OnComplete(() => {
            // Coin and Jewel are switched back on before hiding, while Exp keeps its last state;
            // the next call sets all three again for known codes.
            moneyObject.transform.Find("Jewel").gameObject.SetActive(true);
            moneyObject.transform.Find("Coin").gameObject.SetActive(true);
            moneyObject.gameObject.SetActive(false);
            moneyObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -300);
        });
    }

    /// <summary>
    /// Called only through Invoke("LevelUp", …), so renaming the method would silently stop the
    /// dialog.
    /// </summary>
    private void LevelUp()
    {
        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "levelUp");

    }
}
