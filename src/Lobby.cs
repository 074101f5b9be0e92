/*
 * Controls the main menu. Start applies the sound setting, loads the trial flags and opens the
 * daily check-in when it is due. It also switches to the championship panel when that level is
 * above 1, and shows the result of a finished versus game. BtnClick routes the menu buttons to
 * single play, the versus page, the championship dialog or the LAN room, and the back key either
 * exits from the lobby or returns to it. ChangeScene hands a scene number to the loading object;
 * the versus page calls it with 3 and single play with 1.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class Lobby : MonoBehaviour
{
    public GameObject lan_room;

    public GameObject personal;
    public GameObject lobby;
    public GameObject championships;

    public GameObject moreAdBtn;
    public GameObject setting;
    public GameObject back;
    public GameObject loading;
    public GameObject no_ad;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        if (!GlobalVariable.musicStatus)
        {
            SoundManage.Instance.TurnOnOrOffMusic(false);
        }

        SoundManage.Instance.PlayLobbyBGM();

        GlobalVariable.isBallTrial = Utils.GetTrialBallStatus();
        GlobalVariable.isPinTrial = Utils.GetTrialPinStatus();
        GlobalVariable.isLaneTrial = Utils.GetTrialLaneStatus();

        // The check-in popup covers only the first seven login days. It opens only when the stored
        // login day differs from today's day of the year. Login days 1 and 4 also fire their own
        // tracking calls.
        if (GlobalVariable.currentLoginDays < 7)
        {
            if (DateTime.Now.DayOfYear != GameDataManger.GetLoginDays())
            {
                if(GlobalVariable.currentLoginDays == 1)
                {
                    FunctionInterface.TrackTomorrowTurnOn();
                }
                else if(GlobalVariable.currentLoginDays == 4)
                {
                    FunctionInterface.TrackFiveDaysTurnOn();
                }

                Invoke("CheckIn", 1);
            }
        }

        if (GlobalVariable.championshipsLevel > 1)
        {
            lobby.SetActive(false);
            championships.SetActive(true);
        }

        // Only a finished versus game, not a championship, shows the result. Clearing isOver first
        // keeps a later Start from showing it again.
        if (!GlobalVariable.isChampionships && GlobalVariable.vsBattle != null && GlobalVariable.vsBattle.isOver)
        {
            GlobalVariable.vsBattle.isOver = false;

            EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "Result");
        }

        FunctionInterface.HideBanner();

        if (!GlobalVariable.adStatus)
        {
            no_ad.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if ((Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) || Input.GetKeyDown(KeyCode.F12))
        {
            // Both checks run on one key press. The lobby with no LAN room open exits the game,
            // and the versus page returns to the lobby unless a match is under way.
            if (lobby.activeInHierarchy && !lan_room.activeInHierarchy)
            {
                FunctionInterface.ExitGame();
            }

            if (personal.activeInHierarchy && !personal.GetComponent<Competition>().vsPanel.activeInHierarchy)
            {
                BackLobby(personal);

                setting.SetActive(true);
                back.SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.ClearAD, ClearAD);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.ClearAD, ClearAD);
    }

    private void ClearAD(object data)
    {
        if (!GlobalVariable.adStatus)
        {
            no_ad.SetActive(false);
        }
    }

    public void BtnClick(string btnName)
    {
        switch (btnName)
        {
            case "Personal":
                SoundManage.Instance.BtnClick();

                // This is the same trial gate as in Competition.SceneChoose: with all three trials
                // on and any count at zero, the Trial dialog opens instead of the game.
                if (GlobalVariable.isBallTrial && GlobalVariable.isPinTrial && GlobalVariable.isLaneTrial)
                {
                    if (GlobalVariable.trialInfo.ballTrial == 0 || GlobalVariable.trialInfo.pinTrial == 0 || GlobalVariable.trialInfo.laneTrial == 0)
                    {
                        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "Trial");
                    }
                    else
                    {
                        PlaySinglePlayer();
                    }
                }
                else
                {
                    PlaySinglePlayer();
                }

                break;
            case "Global":
                // Without network, the error sound plays and the method returns before the click
                // sound.
                if (!HttpManage.GetNetworkStatus())
                {
                    SoundManage.Instance.NoMoney();

                    EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Please check your network");
                    return;
                }

                SoundManage.Instance.BtnClick();

                SceneChoose();

                break;
            case "Championships":
                if (!HttpManage.GetNetworkStatus())
                {
                    SoundManage.Instance.NoMoney();

                    EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Please check your network");
                    return;
                }

                SoundManage.Instance.BtnClick();

                EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "ChampionshipsShow");

                break;

            case "LAN":
                SoundManage.Instance.BtnClick();

                LANRoom();
                break;

            // Unknown button names do nothing.
            default:
                break;
        }
    }

    public void BackLobby(GameObject obj)
    {
        if (obj.activeInHierarchy)
        {
            // The ad depends on the object's name being exactly "Championships".
            if (obj.name == "Championships" && GlobalVariable.adStatus)
            {
                Utils.ShowAd();
            }

            obj.SetActive(false);
        }

        SoundManage.Instance.BtnBack();

        // The lobby is shown even when obj was already inactive.
        lobby.SetActive(true);
    }

    public void CheckIn()
    {
        SoundManage.Instance.BtnClick();

        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "CheckInShow");
    }

    public void Setting()
    {
        SoundManage.Instance.BtnClick();

        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "Setting");
    }

    public void BattlePass()
    {
        SoundManage.Instance.BtnClick();

        if (GlobalVariable.currentBattlePass.passStatus)
        {
            TimeManage.Instance.IsShowBattlePass(true);

            EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "BattlePass");
            EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBattlePass, null);
        }
        else
        {
            EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "BattlePassPreview");
        }
    }

    private void LANRoom()
    {
        lan_room.SetActive(true);
    }

    private void SceneChoose()
    {
        lobby.SetActive(false);
        personal.SetActive(true);
    }

    private void SceneChampionships()
    {
        lobby.SetActive(false);
    }

    public void ChangeScene(int index)
    {
        // The index is set before activation so that it is already in place when the loading
        // object becomes active.
        loading.GetComponent<Loading>().scene = index;

        loading.SetActive(true);
    }

    public void ShowMore()
    {
        FunctionInterface.ShowMoreAD();
    }

    public void PlaySinglePlayer()
    {
        System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
        dict.Add("GameScene", "Personal");

        FunctionInterface.TrackEvent(TrackEventID.GameMode, dict);

        ChangeScene(1);
    }
}
