/*
 * Daily check-in dialog: it grants the reward configured for the current login day, advances and
 * saves the day count, then closes itself two seconds later. When it closes while the battle pass
 * is inactive, the battle pass preview opens one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CheckInDialog : MonoBehaviour {
    public Button checkIn;

	void Start () {
        // The button is disabled when the saved day equals today's day of the year, or when 7 days
        // have already been claimed.
        if (DateTime.Now.DayOfYear == GameDataManger.GetLoginDays()  || GlobalVariable.currentLoginDays >= 7)
        {
            checkIn.interactable = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void CloseDialog()
    {
        SoundManage.Instance.BtnBack();
        EventsManage.GetInstance().TriggerEvent(EventsKey.CloseDialog, gameObject);
        if (!GlobalVariable.currentBattlePass.passStatus)
        {
            // Invoke finds the method by its name string, so renaming ShowBattlePass silently
            // stops the preview from opening.
            Invoke("ShowBattlePass", 1f);
        }
    }

    void ShowBattlePass()
    {
        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "BattlePassPreview");
    }



    public void CheckIn()
    {
        // ProductConfig.logins is indexed by the day count before it is incremented, so the first
        // check-in uses entry 0.
        if (ProductConfig.logins[GlobalVariable.currentLoginDays].reward == RewardType.MONEY)
        {
            if (ProductConfig.logins[GlobalVariable.currentLoginDays].rewardType == UnlockType.COINS)
            {
                EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "CA|" + ProductConfig.logins[GlobalVariable.currentLoginDays].rewardNum);
            }
            else if (ProductConfig.logins[GlobalVariable.currentLoginDays].rewardType == UnlockType.GEMS)
            {
                EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "JA|" + ProductConfig.logins[GlobalVariable.currentLoginDays].rewardNum);
            }
        }
        else
        {
            if (ProductConfig.logins[GlobalVariable.currentLoginDays].reward == RewardType.BALL)
            {
                // Ball and pin rewards are granted only when their rewardType is CHECKIN, and they
                // always give ball 4 or pin 2.
                if (ProductConfig.logins[GlobalVariable.currentLoginDays].rewardType == UnlockType.CHECKIN)
                {
                    EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBattlePassReward, "BALL|4");
                    GameDataManger.SetBallStatus(4, new BallModel(1));
                }
            }
            else if (ProductConfig.logins[GlobalVariable.currentLoginDays].reward == RewardType.PIN)
            {
                if (ProductConfig.logins[GlobalVariable.currentLoginDays].rewardType == UnlockType.CHECKIN)
                {
                    EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBattlePassReward, "PIN|2");
                    GameDataManger.SetPinStatus(2, new PinModel(1));
                }
            }
        }
        SoundManage.Instance.CheckIn();
        GlobalVariable.currentLoginDays++;
        GameDataManger.SetLoginDays();
        GameDataManger.SetCheckInDay();
        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshLogin, null);
        // Disabling the button keeps it from being pressed again during the two-second wait before
        // closing.
        checkIn.interactable = false;
        Invoke("CheckInExit", 2f);
    }

    void CheckInExit()
    {
        CloseDialog();
    }
}
