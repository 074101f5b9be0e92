/*
 * Computes and shows the post-match coin and experience rewards each time the dialog is enabled,
 * then reports them when OK is pressed. Init reads the battle result and the equipped lane, ball
 * and pin indexes. Index 0 means no buff; any other index applies that item's coinsBuff
 * multiplier. Ok closes the dialog and sends the totals as a GameMoneyTips string.
 */
using UnityEngine;

public class BattleResultDialog : MonoBehaviour {
    public GameObject coins;
    public GameObject exp;
    public GameObject coinsBuff;
    public GameObject expBuff;
    public GameObject coinsLose;

    private int rewardCoins;
    private int expValue;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        Init();
    }

    void Init()
    {
        // Any result other than 1 is treated as a loss, which pays coins only when a lane is
        // equipped.
        if (GlobalVariable.vsBattle.battleResult != 1)
        {
            coins.SetActive(false);
            coinsBuff.SetActive(false);
            if(GlobalVariable.currentPlayer.playerLaneIndex != 0)
            {
                coinsLose.SetActive(true);               
                // rewardCoins / 2 is integer division done before the multiply: 101 coins with a
                // 0.5 buff gives 50 × 0.5 = 25.
                rewardCoins = Mathf.RoundToInt(GlobalVariable.vsBattle.rewardCoins / 2 * ProductConfig.lanes[GlobalVariable.currentPlayer.playerLaneIndex].coinsBuff);
                coinsLose.transform.Find("Value").GetComponent<UnityEngine.UI.Text>().text = "+" + rewardCoins;
            }
            else
            {
                coinsLose.SetActive(false);
                rewardCoins = 0;
            }
            // A loss gives 20 experience and a win gives 50, before the pin buff.
            expValue = 20;
        }
        else
        {
            coins.SetActive(true);
            coinsLose.SetActive(false);
            rewardCoins = GlobalVariable.vsBattle.rewardCoins;
            coins.transform.Find("Value").GetComponent<UnityEngine.UI.Text>().text = "+" + rewardCoins;
            if (GlobalVariable.currentPlayer.playerBallIndex != 0)
            {
                coinsBuff.SetActive(true);
                coinsBuff.transform.Find("Value").GetComponent<UnityEngine.UI.Text>().text = "+" + Mathf.RoundToInt(rewardCoins * ProductConfig.balls[GlobalVariable.currentPlayer.playerBallIndex].coinsBuff);
                // The bonus is added after it is displayed: 200 coins with a 0.25 ball buff shows
                // +50 and totals 250.
                rewardCoins += Mathf.RoundToInt(rewardCoins * ProductConfig.balls[GlobalVariable.currentPlayer.playerBallIndex].coinsBuff);
            }
            else
            {
                coinsBuff.SetActive(false);
            }
            expValue = 50;
        }

        exp.SetActive(true);
        exp.transform.Find("Value").GetComponent<UnityEngine.UI.Text>().text = "+" + expValue;
        if (GlobalVariable.currentPlayer.playerPinIndex != 0)
        {
            expBuff.SetActive(true);
            // Experience is also scaled by the pin's coinsBuff field: 50 with 0.2 gives +10, for a
            // total of 60.
            expBuff.transform.Find("Value").GetComponent<UnityEngine.UI.Text>().text = "+" + Mathf.RoundToInt(expValue * ProductConfig.pins[GlobalVariable.currentPlayer.playerPinIndex].coinsBuff);
            expValue += Mathf.RoundToInt(expValue * ProductConfig.pins[GlobalVariable.currentPlayer.playerPinIndex].coinsBuff);
        }
        else
        {
            expBuff.SetActive(false);
        }
    }

    public void Ok()
    {
        SoundManage.Instance.BtnBack();
        EventsManage.GetInstance().TriggerEvent(EventsKey.CloseDialog, gameObject);
        // With no coins, only experience is reported, as "EA|" plus the value; otherwise
        // "CAEA|coins|exp".
        if(rewardCoins == 0)
            EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "EA|" + expValue);
        else
            EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "CAEA|" + rewardCoins + "|" + expValue);
    }
}
