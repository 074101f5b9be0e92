using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The LAN room panel: one device hosts on the address typed in, the other joins that address;
/// once they are connected both load the LAN match (scene 2).
/// </summary>
public class LANRoomManage : MonoBehaviour
{
    public InputField ipAddress;
    public Text tips;
    public GameObject loading;

    private bool isWaiting;

    void Update()
    {
        // The host learns of its player on the listening thread, so it looks here each frame.
        if (isWaiting && LANNetworkManage.GetInstance().IsConnected())
        {
            isWaiting = false;
            tips.text = GlobalVariable.SERVER_PLAYER_JOIN;
            Invoke("StartGame", 3);
        }
    }

    public void CreateHost()
    {
        SoundManage.Instance.BtnClick();
        Singleton<GameMgr>.instance.isServer = true;
        LANNetworkManage.GetInstance().CreateHostWithName(ipAddress.text);
        tips.text = GlobalVariable.SERVER_WAIT;
        isWaiting = true;
    }

    public void JoinHost()
    {
        SoundManage.Instance.BtnClick();
        Singleton<GameMgr>.instance.isServer = false;
        if (LANNetworkManage.GetInstance().ConnectToHost(ipAddress.text))
        {
            tips.text = GlobalVariable.CLIENT_JOIN;
            Invoke("StartGame", 3);
        }
        else
        {
            tips.text = "Connection failed, please check the address";
        }
    }

    void StartGame()
    {
        loading.GetComponent<Loading>().scene = 2;
        loading.SetActive(true);
    }
}
