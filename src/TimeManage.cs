using UnityEngine;

/// <summary>
/// Counts, in game time, the free reward's cooldown (GlobalVariable.rewardTime down to 0, then
/// isFreeReward) and, while the battle pass is active, its progress: battlePassExp seconds toward
/// battlePasslevelUpExp. On each level the pass level rises, that level's reward becomes claimable
/// (status 1), both are saved, and the shown pass dialog (RefreshBattlePass) or else the lobby's
/// marker (RefreshTips "Show") is told. It outlives scene loads, so time counts in the games too; a
/// second copy, from the lobby loaded again, removes itself.
/// </summary>
public class TimeManage : MonoBehaviour
{
    /// <summary>
    /// Seconds of play a battle pass level takes.
    /// </summary>
    public const int SECONDS_PER_LEVEL = 600;

    public static TimeManage Instance { get; private set; }

    private bool isShowBattlePass;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        GlobalVariable.battlePasslevelUpExp = SECONDS_PER_LEVEL;
        GlobalVariable.battlePassExp = GlobalVariable.currentBattlePass.passExp;
    }

    void Update()
    {
        if (GlobalVariable.rewardTime > 0)
        {
            GlobalVariable.rewardTime -= Time.deltaTime;
        }
        else
        {
            GlobalVariable.isFreeReward = true;
        }

        if (GlobalVariable.currentBattlePass.passStatus)
        {
            GlobalVariable.battlePassExp += Time.deltaTime;
            if (GlobalVariable.battlePassExp >= GlobalVariable.battlePasslevelUpExp)
            {
                GlobalVariable.battlePassExp -= GlobalVariable.battlePasslevelUpExp;
                LevelUp();
            }
            GlobalVariable.currentBattlePass.passExp = (int)GlobalVariable.battlePassExp;
        }
    }

    void LevelUp()
    {
        GlobalVariable.currentBattlePass.passLevel += 1;
        int level = GlobalVariable.currentBattlePass.passLevel;
        GlobalVariable.battlePassRewardList[level.ToString()] = new BattlePassReward(level, 1);
        GlobalVariable.currentBattlePass.passExp = (int)GlobalVariable.battlePassExp;
        GameDataManger.SetBattlePass();
        GameDataManger.SetBattlePassStatus(GlobalVariable.battlePassRewardList);

        if (isShowBattlePass)
        {
            EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshBattlePass, null);
        }
        else
        {
            EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshTips, "Show");
        }
    }

    /// <summary>
    /// Tells whether the battle pass dialog is shown.
    /// </summary>
    public void IsShowBattlePass(bool isShow)
    {
        isShowBattlePass = isShow;
    }
}
