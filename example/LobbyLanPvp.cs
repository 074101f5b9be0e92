// Scene 0, the lobby: the room buttons of LANPVPManage on the LAN room panel.
using UnityEngine;
using static Scene;

public static partial class LobbyScene
{
    static void LanPvp(GameObject lanRoom)
    {
    }
}
