// Scene 0, the lobby: the panel of the online versus.
using UnityEngine;
using static Scene;

public static partial class LobbyScene
{
    static void Competition(Transform canvas, Lobby lobby)
    {
        GameObject panel = UI("Competition", canvas, false);
        lobby.personal = panel;
    }
}
