/*
 * Drives one day tile of the check-in grid. Awake works out the tile's day slot from its object
 * name. Start writes the reward label and sets the tile's highlight or blocked marker. Each
 * RefreshLogin event repeats the marker update while the tile is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CheckInItem : MonoBehaviour
{
    private Text rewardNum;
    private GameObject block;
    private GameObject choose;
    private int index;

    void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.RefreshLogin, RefreshLogin);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.RefreshLogin, RefreshLogin);
    }

    // Use this for initialization
    void Awake()
    {
        // "Day3" gives index 2. A name that is not of the form DayN makes int.Parse throw.
        index = int.Parse(gameObject.name.Replace("Day", string.Empty)) - 1;

        rewardNum = transform.Find("Desc").GetComponent<Text>();
        block = transform.Find("Blcok").gameObject;
        choose = transform.Find("Choose").gameObject;
    }

    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Init()
    {
        if (ProductConfig.logins[index].rewardType != UnlockType.CHECKIN)
        {
            rewardNum.text = "+" + ProductConfig.logins[index].rewardNum;
        }

        RefreshStatus();
    }

    private void RefreshStatus()
    {
        // If the player has not checked in today, the slot equal to currentLoginDays is
        // highlighted and earlier slots are blocked. If they have, every slot below
        // currentLoginDays is blocked and unhighlighted. With currentLoginDays 2 before today's
        // check-in, Day3 is highlighted and Day1 and Day2 are blocked.
        if (DateTime.Now.DayOfYear != GameDataManger.GetLoginDays())
        {
            if (GlobalVariable.currentLoginDays == index)
            {
                choose.SetActive(true);
            }
            else if (GlobalVariable.currentLoginDays > index)
            {
                block.SetActive(true);
            }
        }
        else
        {
            if (GlobalVariable.currentLoginDays > index)
            {
                block.SetActive(true);

                choose.SetActive(false);
            }
        }
    }

    private void RefreshLogin(object data)
    {
        RefreshStatus();
    }
}
