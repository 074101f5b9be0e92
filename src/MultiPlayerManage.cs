using UnityEngine;

/// <summary>
/// Runs the LAN match of scene 2. Skeleton.
/// </summary>
public class MultiPlayerManage : MonoBehaviour
{
    public static MultiPlayerManage Instance { get; private set; }

    /// <summary>
    /// The host's and the client's rows of frame cells, in frame order.
    /// </summary>
    public MultiPlayerScoreItem[] serverScoreItems;
    public MultiPlayerScoreItem[] clientScoreItems;

    void Awake()
    {
        Instance = this;
    }

    public void ShowAndHideSocre(bool isShow) { }
}
