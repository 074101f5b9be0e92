/*
 * Renders one row of a battle pass reward list and lets the player claim it. OnSetData splits a
 * '#'-separated string into a reward type, a description and a level key. It sets the row's icon
 * and text for that reward kind and looks up the saved reward state by the level key.
 * RefreshStatus turns the pass status and that state into the Get button's enabled state and
 * label. While enabled, the row listens for RefreshBattlePass to reload its state. Clicking Get
 * raises reward events by type, marks the reward received, saves the whole reward list through
 * GameDataManger and redraws the button.
 */
using UnityEngine;
using UnityEngine.UI;
using MogoEngine.UISystem;
using System;

public class BattlePassItem : ItemRender {

    private Image icon;
    private Text needLv;
    private Text rewardDesc;
    private Button Get;
    private string type;
    /// <summary>
    /// Index into the matching ProductConfig list (balls, pins or lanes), set by OnSetData and read
    /// by GetReward, so GetReward depends on OnSetData having run for this row.
    /// </summary>
    private int rewardIndex;
    /// <summary>
    /// Parts of the row's data string: [0] reward type, [1] description or amount, [2] level, which
    /// is used as the dictionary key, the level label and the reward-array lookup value.
    /// </summary>
    private string[] dataModel;
    private BattlePassReward currentReward;
	/// <summary>
	/// Effect object instantiated under the icon for balls that have one; it is destroyed whenever
	/// the row is rebound so a reused row never keeps a stale effect.
	/// </summary>
	private GameObject ballEffect;

    public override void Awake()
    {
        icon = transform.Find("Icon").GetComponent<Image>();
        needLv = transform.Find("Lv").Find("Bg").Find("Text").GetComponent<Text>();
        rewardDesc = transform.Find("Lv").Find("Text").GetComponent<Text>();
        Get = transform.Find("Get").GetComponent<Button>();
        // Awake runs once per instance, so the click listener is added only once.
        Get.onClick.AddListener(GetReward);
    }

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        // Subscribing on enable and detaching on disable means only visible rows react to
        // refreshes.
        EventsManage.GetInstance().AttachEvent(EventsKey.RefreshBattlePass, RefreshBattlePass);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.RefreshBattlePass, RefreshBattlePass);
    }

    void RefreshBattlePass(object data)
    {
        // Reuses the saved reward for this level if there is one; otherwise a new reward in state
        // 0 is built, which RefreshStatus shows as Inactive.
        if (GlobalVariable.battlePassRewardList.ContainsKey(dataModel[2]))
        {
            currentReward = GlobalVariable.battlePassRewardList[dataModel[2]];
        }
        else
        {
            // int.Parse throws if the level field is not an integer.
            currentReward = new BattlePassReward(int.Parse(dataModel[2]),0);
        }
        RefreshStatus();
    }

    void RefreshStatus()
    {
        // An inactive pass overrides every reward state, so every row reads Inactive until the
        // pass is active.
        if (!GlobalVariable.currentBattlePass.passStatus)
        {
            Get.interactable = false;
            Get.transform.Find("Text").GetComponent<Text>().color = Color.gray;
            Get.transform.Find("Text").GetComponent<Text>().text = "Inactive";
            return;
        }
        // States are 0 (not yet earned), 1 (claimable) and 2 (received); any other value leaves
        // the button as it was.
        switch (currentReward.rewardStatus)
        {
            case 0://UnReward
                Get.interactable = false;
                Get.transform.Find("Text").GetComponent<Text>().color = Color.gray;
                Get.transform.Find("Text").GetComponent<Text>().text = "Inactive";
                break;
            case 1://InReward
                Get.interactable = true;
                Get.transform.Find("Text").GetComponent<Text>().color = Color.white;
                Get.transform.Find("Text").GetComponent<Text>().text =  "Get";
                break;
            case 2://Reward
                Get.interactable = false;
                Get.transform.Find("Text").GetComponent<Text>().color = Color.gray;
                Get.transform.Find("Text").GetComponent<Text>().text = "Received";
                break;
        }
    }

    protected override void OnSetData(object data)
    {
        // For example "-2#x500#3" gives type "-2", description "x500" and level key "3".
        dataModel = (data as string).Split('#');
        if (GlobalVariable.battlePassRewardList.ContainsKey(dataModel[2]))
        {
            currentReward = GlobalVariable.battlePassRewardList[dataModel[2]];
        }
        else
        {
            currentReward = new BattlePassReward(int.Parse(dataModel[2]) , 0);
        }
        RefreshStatus();
        type = dataModel[0];
        switch (type)
        {
            // Types -2 and -1 are currency rewards using the dialog's coins and gems sprites; 0, 1
            // and 2 are ball, pin and lane rewards taken from ProductConfig.
            case "-2":
                icon.type = UnityEngine.UI.Image.Type.Simple;
                rewardDesc.text = dataModel[1];
                icon.rectTransform.sizeDelta = new Vector2(106, 106);
                icon.rectTransform.localScale = Vector3.one;
                // The sprite comes from a BattlePassDialog three levels up, so the row must sit at
                // exactly that depth under the dialog.
                icon.sprite = transform.parent.parent.parent.GetComponent<BattlePassDialog>().coinsIcon;
				if (ballEffect != null) {
					Destroy(ballEffect);
					ballEffect = null;
				}
                break;

            case "-1":
                icon.type = UnityEngine.UI.Image.Type.Simple;
                rewardDesc.text = dataModel[1];
                icon.rectTransform.sizeDelta = new Vector2(106, 106);
                icon.rectTransform.localScale = Vector3.one;
                icon.sprite = transform.parent.parent.parent.GetComponent<BattlePassDialog>().gemsIcon;
				if (ballEffect != null) {
					Destroy(ballEffect);
					ballEffect = null;
				}
                break;

            case "0":
                icon.type = UnityEngine.UI.Image.Type.Tiled;
                rewardDesc.text = "Get " + dataModel[1];
                icon.rectTransform.sizeDelta = new Vector2(106, 106);
				icon.rectTransform.localScale = Vector3.one ;
                // The position of the level key in GlobalVariable.Ball_Reward selects the ball; a
                // position past the end of ProductConfig.balls falls back to ball 0.
                rewardIndex = Array.IndexOf(GlobalVariable.Ball_Reward, dataModel[2]);
                if (rewardIndex > ProductConfig.balls.Count - 1)
                {
                    rewardIndex = 0;
                }
                icon.sprite = ProductConfig.balls[rewardIndex].ballIcon;
				// A reused row that showed a ball before drops its effect, so effects never stack.
				if (ballEffect != null) {
					Destroy(ballEffect);
					ballEffect = null;
				}
				// An effect is loaded from Resources/Ball2DEffect only when the ball names one,
				// and it is parented to the icon so it follows its layout.
				if (ProductConfig.balls[rewardIndex].effectName.Length > 0) {
					ballEffect = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Ball2DEffect/"+ ProductConfig.balls[rewardIndex].effectName), icon.rectTransform);
				}
                break;

            case "1":
                icon.type = UnityEngine.UI.Image.Type.Tiled;
                rewardDesc.text = "Get " + dataModel[1];
                // Pin icons use a wider box and are squashed to 0.85 height.
                icon.rectTransform.sizeDelta = new Vector2(135, 120);
                icon.rectTransform.localScale = new Vector3(1,0.85f, 1);
                rewardIndex = Array.IndexOf(GlobalVariable.Pin_Reward, dataModel[2]);
                if (rewardIndex > ProductConfig.pins.Count - 1)
                {
                    rewardIndex = 0;
                }
				if (ballEffect != null) {
					Destroy(ballEffect);
					ballEffect = null;
				}
                icon.sprite = ProductConfig.pins[rewardIndex].pinIcon;
                break;
            case "2":
                icon.type = UnityEngine.UI.Image.Type.Tiled;
                rewardDesc.text = "Get " + dataModel[1];
                icon.rectTransform.sizeDelta = new Vector2(130, 100);
                icon.rectTransform.localScale = new Vector3(1, 0.85f, 1);
                rewardIndex = Array.IndexOf(GlobalVariable.Lane_Reward, dataModel[2]);
				if (ballEffect != null) {
					Destroy(ballEffect);
					ballEffect = null;
				}
                if (rewardIndex > ProductConfig.lanes.Count - 1)
                {
                    rewardIndex = 0;
                }
                icon.sprite = ProductConfig.lanes[rewardIndex].laneIcon;
                break;
        }
        // Level key "3" is shown as "Lv.3".
        needLv.text = "Lv."+ dataModel[2];
    }

    void GetReward()
    {
        // Currency types send the label with every "x" removed, so "x500" becomes "CA|500" or
        // "JA|500".
        switch (type)
        {
            case "-2":
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBattlePassReward, "CA|" + rewardDesc.text.Replace("x", string.Empty));
                break;

            case "-1":
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBattlePassReward, "JA|" + rewardDesc.text.Replace("x", string.Empty));
                break;

            case "0":
                // An item not yet in state 1 is granted and set to state 1. If it already is, the
                // player gets its unlockPrice instead: as a CA amount when unlockType is COINS,
                // otherwise as a JA amount.
                if (GameDataManger.GetBallStatus(rewardIndex).status != 1)
                {
                    EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBattlePassReward, "BALL|" + rewardIndex);
                    GameDataManger.SetBallStatus(rewardIndex, new BallModel(1));
                    // The trial flag is recomputed because ball ownership just changed; only the
                    // ball case also raises RefreshBallStatus.
                    GlobalVariable.isBallTrial = Utils.GetTrialBallStatus();
                    EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBallStatus, null);
                }
                else
                {
                    if (ProductConfig.balls[rewardIndex].unlockType == UnlockType.COINS)
                    {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBattlePassReward, "CA|" + ProductConfig.balls[rewardIndex].unlockPrice);
                    }
                    else
                    {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBattlePassReward, "JA|" + ProductConfig.balls[rewardIndex].unlockPrice);
                    }
                }
                break;

            case "1":
                if (GameDataManger.GetPinStatus(rewardIndex).status != 1)
                {
                    EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBattlePassReward, "PIN|" + rewardIndex);
                    GameDataManger.SetPinStatus(rewardIndex, new PinModel(1));
                    GlobalVariable.isPinTrial = Utils.GetTrialPinStatus();
                }
                else
                {
                    if (ProductConfig.pins[rewardIndex].unlockType == UnlockType.COINS)
                    {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBattlePassReward, "CA|" + ProductConfig.pins[rewardIndex].unlockPrice);
                    }
                    else
                    {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBattlePassReward, "JA|" + ProductConfig.pins[rewardIndex].unlockPrice);
                    }
                }
                break;

            case "2":
                if (GameDataManger.GetLaneStatus(rewardIndex).status != 1)
                {
                    EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBattlePassReward, "LANE|" + rewardIndex);
                    GameDataManger.SetLaneStatus(rewardIndex, new LaneModel(1));
                    GlobalVariable.isLaneTrial = Utils.GetTrialLaneStatus();
                }
                else
                {
                    if (ProductConfig.lanes[rewardIndex].unlockType == UnlockType.COINS)
                    {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBattlePassReward, "CA|" + ProductConfig.lanes[rewardIndex].unlockPrice);
                    }
                    else
                    {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBattlePassReward, "JA|" + ProductConfig.lanes[rewardIndex].unlockPrice);
                    }
                }
                break;
        }
        // Every type ends here: the reward is marked received and written back into the shared
        // dictionary, adding the key if it was new. The full list is then persisted.
        currentReward.rewardStatus = 2;
        GlobalVariable.battlePassRewardList[dataModel[2]] = currentReward;
        GameDataManger.SetBattlePassStatus(GlobalVariable.battlePassRewardList);
        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshTips, "Hide");
        // Redraws the button, which now reads Received.
        RefreshStatus();
    }
}
