/*
 * Shows or hides a reward badge image when the RefreshTips event fires. The value "Show" always
 * turns it on. Any other value turns it on only if at least one battle pass reward has
 * rewardStatus 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattlePassTips : MonoBehaviour
{
    private Image tips;
    // Start is called before the first frame update
    void Start()
    {
        tips = GetComponent<Image>();
        // Runs the reward scan once at startup, so the badge matches the current reward list
        // before any event arrives.
        RefreshTips("Hide");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.RefreshTips, RefreshTips);
    }

    private void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.RefreshTips, RefreshTips);
    }

    void RefreshTips(object data)
    {
        // data must not be null, because ToString is called on it.
        if (data.ToString() == "Show")
        {
            tips.enabled = true;
        }
        else
        {
            bool isExist = false;
            // The scan stops at the first matching reward.
            foreach (BattlePassReward battlePassReward in GlobalVariable.battlePassRewardList.Values)
            {
                if (battlePassReward.rewardStatus == 1)
                {
                    isExist = true;
                    break;
                }
            }
            tips.enabled = isExist;
        }
    }

}
