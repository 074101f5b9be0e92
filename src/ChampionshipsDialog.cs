/*
 * Entry dialog for championship mode. JoinGame first needs a network connection. It then charges a
 * 10000-coin entry by raising a CD tip, sets GlobalVariable.isChampionships, and closes itself.
 * Finally it swaps the lobby view for the championship view and logs a GameMode tracking event.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChampionshipsDialog : MonoBehaviour {
    public GameObject lobby;
    public GameObject championships;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void JoinGame()
    {

        if (HttpManage.GetNetworkStatus())
        {
            // With fewer than 10000 coins, nothing is charged; a sound plays and a message is
            // shown.
            if (GlobalVariable.currentPlayer.playerCoins >= 10000)
            {
                EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "CD|10000");
                GlobalVariable.isChampionships = true;
                Close();
                lobby.SetActive(false);
                championships.SetActive(true);
                Dictionary<string, string> value = new Dictionary<string, string>();
                value.Add("GameScene", "Championships");
                FunctionInterface.TrackEvent(TrackEventID.GameMode, value);
            }
            else
            {
                SoundManage.Instance.NoMoney();
                EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Lack of coins");
            }
        }
        else
        {
            EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Please your network");
        }
    }

    public void Close()
    {
        SoundManage.Instance.BtnBack();
        EventsManage.GetInstance().TriggerEvent(EventsKey.CloseDialog, gameObject);
    }
}
