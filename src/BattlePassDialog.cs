/*
 * Builds and drives the battle pass list. Init fills the DataGrid once with 1000 rows, one per
 * pass level, and on every call it schedules MoveTop to scroll to the first reward whose status is
 * 1. Each row is a "type#name#level" string. Levels named in GlobalVariable.Ball_Reward,
 * Pin_Reward or Lane_Reward show the matching ProductConfig item, and all other levels alternate
 * between coin and gem amounts. Update refreshes the text, level and progress bar every frame
 * while the pass is active, and OnEnable shows the inactive message otherwise. The reward arrays
 * and ProductConfig lists must be filled before Init runs.
 */
using MogoEngine.UISystem;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BattlePassDialog : MonoBehaviour
{
    public DataGrid dataGrid;

    public GameObject item;

    public Sprite coinsIcon;
    /// <summary>
    /// 宝石图标
    /// </summary>
    public Sprite gemsIcon; 
    /// <summary>
    /// 偶数状态下为金币奖励，奇数为宝石奖励
    /// </summary>
    private int moneyRewardType;

    public Image expProgress;

    public Text desc;

    public Text level;


    /// <summary>
    /// Set to false after the first Init, so later calls only scroll again and never rebuild the
    /// rows.
    /// </summary>
    private bool isFirst = true;


    /// <summary>
    /// Overwritten for each level in Init with 100 + level * 30, so this starting value is not read
    /// there.
    /// </summary>
    private int coinsBase = 100;

    private int gemBase = 10;

    #region 初始化
    void Awake()
    {
        
    }

    public void Init()
    {
        // Scheduled on every call, including repeat calls that return just below, so MoveTop runs
        // 0.3 s after each Init.
        Invoke("MoveTop", 0.3f);

        if (!isFirst)
        {
            return;
        }

        dataGrid.SetItemRender(item, typeof(BattlePassItem));
        dataGrid.useLoopItems = true;
        dataGrid.ResetScrollPosition(true);

        string name = string.Empty;
        // Row type codes: -2 coins, -1 gems, 0 ball, 1 pin, 2 lane.
        int type = -2;

        List<string> rows = new List<string>();
        // Levels run from 1 to 1000, so a "0" entry in a reward array never matches a row.
        for (int i = 1; i <= 1000; i++)
        {
            // Coin and gem rows alternate across levels that have no item. With moneyRewardType
            // starting at 0, level 1 gives coins 100 + 1 * 30 = 130 ("-2#x130#1"), and level 2
            // gives gems 10 + 2 * 2 = 14 ("-1#x14#2").
            if (System.Array.IndexOf(GlobalVariable.Ball_Reward, i.ToString()) == -1 && System.Array.IndexOf(GlobalVariable.Pin_Reward, i.ToString()) == -1 && System.Array.IndexOf(GlobalVariable.Lane_Reward, i.ToString()) == -1)
            {
                if (moneyRewardType > 0)
                {
                    gemBase = 10 + i * 2;
                    moneyRewardType = 0;
                    name = "x" + gemBase;
                    type = -1;
                }
                else
                {
                    coinsBase = 100 + i * 30;
                    moneyRewardType += 1;
                    name = "x" + coinsBase;
                    type = -2;
                }
            }
            else if (System.Array.IndexOf(GlobalVariable.Ball_Reward, i.ToString()) != -1)
            {
                int index = System.Array.IndexOf(GlobalVariable.Ball_Reward, i.ToString());
                type = 0;
                // A position past the end of the configured list falls back to item 0. Pins and
                // lanes below do the same.
                if (index > ProductConfig.balls.Count - 1)
                {
                    index = 0;
                }
                name = ProductConfig.balls[index].ballName;
            }
            else if (System.Array.IndexOf(GlobalVariable.Pin_Reward, i.ToString()) != -1)
            {
                int index = System.Array.IndexOf(GlobalVariable.Pin_Reward, i.ToString());
                type = 1;
                if (index > ProductConfig.pins.Count - 1)
                {
                    index = 0;
                }
                name = ProductConfig.pins[index].pinName;
            }
            else if (System.Array.IndexOf(GlobalVariable.Lane_Reward, i.ToString()) != -1)
            {
                int index = System.Array.IndexOf(GlobalVariable.Lane_Reward, i.ToString());
                type = 2;
                if (index > ProductConfig.lanes.Count - 1)
                {
                    index = 0;
                }
                name = ProductConfig.lanes[index].laneName;
            }

            // For example, level 3 sits at position 5 of Ball_Reward, so it becomes a type 0 row
            // named after balls[5], or balls[0] if fewer balls are configured.
            rows.Add(type + "#" + name + "#" + i);
        }

        dataGrid.Data = rows.ToArray();

        isFirst = false;
    }
    #endregion

    void Start()
    {
    }

    void Update()
    {
        if (GlobalVariable.currentBattlePass.passStatus)
        {
            // Shows battlePasslevelUpExp minus battlePassExp through Utils.GetFormatTime. The
            // level is padded to two digits, so 7 shows as "07".
            desc.text = "Upgrade after <color=#FFFF00>" + Utils.GetFormatTime((int)GlobalVariable.battlePasslevelUpExp - GlobalVariable.battlePassExp) + "</color>";
            level.text = GlobalVariable.currentBattlePass.passLevel.ToString("00");
            // Float division, so 30 exp out of 120 fills the bar to 0.25.
            expProgress.fillAmount = GlobalVariable.battlePassExp / GlobalVariable.battlePasslevelUpExp;
        }
    }

    void OnEnable()
    {
        // Update writes nothing while the pass is inactive, so this message stays until the pass
        // is active.
        if (!GlobalVariable.currentBattlePass.passStatus)
        {
            desc.text = "The Battle Pass has not been activated, please activate it first";
        }
    }

    /// <summary>
    /// 返回WAITREWARD最顶部
    /// </summary>
    public void MoveTop()
    {
        // ReturnRewardIndex gives a zero-based row, and level N sits at row N - 1.
        dataGrid.ResetScrollPosition(ReturnRewardIndex());
    }

    #region 按钮事件
    /// <summary>
    /// 关闭对话框
    /// </summary>
    public void CloseDialog()
    {
        SoundManage.Instance.BtnBack();

        EventsManage.GetInstance().TriggerEvent(EventsKey.CloseDialog, gameObject);

        if (GlobalVariable.currentBattlePass.passStatus)
        {
            TimeManage.Instance.IsShowBattlePass(false);
        }
    }
    #endregion
    /// <summary>
    /// 计算奖励等级状态
    /// </summary>
    /// <returns></returns>
    private int ReturnRewardIndex()
    {
        int index = 0;
        // Takes the first value with rewardStatus 1 in the dictionary's enumeration order. For
        // example, rewardIndex 5 gives row 4. With no match the result is row 0, which is level 1.
        foreach (var i in GlobalVariable.battlePassRewardList.Values)
        {
            if (i.rewardStatus == 1)
            {
                index = i.rewardIndex - 1;
                break;
            }
        }

        return index;

    }
}
