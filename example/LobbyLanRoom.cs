// Scene 0, the lobby: the panel of the LAN room.
using UnityEngine;
using static Scene;

public static partial class LobbyScene
{
    static void LanRoom(Transform canvas, Lobby lobby)
    {
        GameObject panel = UI("LanRoom", canvas, false);
        lobby.lan_room = panel;
        LanPvp(panel);
    }
}
