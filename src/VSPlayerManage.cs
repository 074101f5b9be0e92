using UnityEngine;

/// <summary>
/// Runs the versus match of scene 3. Skeleton.
/// </summary>
public class VSPlayerManage : MonoBehaviour
{
    public static VSPlayerManage Instance { get; private set; }

    /// <summary>
    /// Pins knocked down by the current ball of each player; VSPlayerBowl adds to them.
    /// </summary>
    public int player1TempScore;
    public int player2TempSocre;

    void Awake()
    {
        Instance = this;
    }

    public void ShowAndHideSocre(bool isShow) { }
}
