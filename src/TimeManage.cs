using UnityEngine;

/// <summary>
/// Counts the free reward's cooldown and the battle pass's progress. Skeleton.
/// </summary>
public class TimeManage : MonoBehaviour
{
    public static TimeManage Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Tells whether the battle pass dialog is shown.
    /// </summary>
    public void IsShowBattlePass(bool isShow) { }
}
