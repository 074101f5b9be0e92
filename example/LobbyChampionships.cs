// Scene 0, the lobby: the panel of the championships.
using UnityEngine;
using static Scene;

public static partial class LobbyScene
{
    static void Championships(Transform canvas, Lobby lobby)
    {
        GameObject panel = UI("Championships", canvas, false);
        lobby.championships = panel;
    }
}
