// Scene 0, the lobby: the room buttons of LANPVPManage on the LAN room panel.
using UnityEngine;
using static Scene;

public static partial class LobbyScene
{
    static void LanPvp(GameObject lanRoom)
    {
        LANPVPManage pvp = Add<LANPVPManage>(lanRoom);
        Add<LANPVPMessage>(lanRoom);
        Btn("CreateHost", lanRoom.transform, pvp.CreateHost);
        Btn("Refresh", lanRoom.transform, pvp.Refresh);
        Btn("GetHost", lanRoom.transform, pvp.GetHost);
        Btn("LinkHost", lanRoom.transform, pvp.LinkHost);
        Btn("SendData", lanRoom.transform, pvp.SendData);
    }
}
