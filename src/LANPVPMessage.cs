using System.Text;
using UnityEngine;

/// <summary>
/// Subscribes to LANPVPManage's NewMsgEvent on the same object and shows each received text as a
/// game message. SendData encodes with Encoding.Default, so the text is decoded the same way.
/// </summary>
public class LANPVPMessage : MonoBehaviour
{
    void Awake()
    {
        GetComponent<LANPVPManage>().NewMsgEvent += ShowMessage;
    }

    void ShowMessage(byte[] msg)
    {
        EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, Encoding.Default.GetString(msg));
    }
}
