using UnityEngine;

/// <summary>
/// A pin of the LAN match. Skeleton.
/// </summary>
public class MultiPlayerBowl : MonoBehaviour
{
    public int index;
}
