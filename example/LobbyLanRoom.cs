// Scene 0, the lobby: the panel of the LAN room, opened by the lobby's LAN button.
using UnityEngine;
using UnityEngine.UI;
using static Scene;

public static partial class LobbyScene
{
    static void LanRoom(Transform canvas, Lobby lobby)
    {
        GameObject panel = UI("LanRoom", canvas, false);
        lobby.lan_room = panel;
        // The LAN button goes on the lobby panel. Because of this, Build's loop over mode buttons
        // finds "LAN" and does not add a second one.
        Btn("LAN", lobby.lobby.transform, () => lobby.BtnClick("LAN"));
        LANRoomManage room = Add<LANRoomManage>(panel);
        room.ipAddress = Add<InputField>(UI("Address", panel.transform));
        room.tips = Label("Tips", panel.transform);
        // The room reuses the lobby's Loading object, so Build must create lobby.loading before it
        // calls LanRoom.
        room.loading = lobby.loading;
        Btn("Host", panel.transform, room.CreateHost);
        Btn("Join", panel.transform, room.JoinHost);
        Btn("Back", panel.transform, () => lobby.BackLobby(panel));
        // The LANPVPManage buttons share the room panel with the Host, Join and Back buttons.
        LanPvp(panel);
    }
}
