/*
 * Returns true for any reachability other than NotReachable, whether that is carrier data or a
 * local network.
 */
using UnityEngine;

public class HttpManage : MonoBehaviour
{
    public static bool GetNetworkStatus()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
            return true;
        return false;
    }
}
