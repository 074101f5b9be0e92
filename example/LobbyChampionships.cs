// Scene 0, the lobby: the panel of the championships.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scene;

public static partial class LobbyScene
{
    /// <summary>One column of the bracket: seats with a Block behind the player's Name/Text, Icon and Lose.</summary>
    static GameObject[] BracketColumn(string name, Transform parent, int seats)
    {
        // The column groups the seats, Seat0 upward, under the given parent.
        Transform column = UI(name, parent).transform;
        return Enumerable.Range(0, seats).Select(i =>
        {
            Transform seat = UI("Seat" + i, column).transform;
            // Block is created before Player, so it comes first among the seat's children.
            Img("Block", seat);
            GameObject player = UI("Player", seat);
            Label("Text", UI("Name", player.transform).transform);
            Img("Icon", player.transform);
            // The Lose marker starts inactive with the text "Lose". It sits under Player, so it
            // moves and hides with the player's entry.
            Label("Text", UI("Lose", player.transform, false).transform, "Lose");
            // The array holds the Player objects, not the seats, so callers reach Name, Icon and
            // Lose through each element while the Block stays outside it.
            return player;
        }).ToArray();
    }

    static void Championships(Transform canvas, Lobby lobby)
    {
        // Under Canvas/Modes: the panel's script reaches Lobby, on the canvas, as transform.parent.parent.
        GameObject panel = UI("Championships", canvas.Find("Modes") ?? UI("Modes", canvas).transform, false);
        // Build later reads lobby.championships to wire ChampionshipsDialog and
        // ExitMatchingDialog, so this must be set before those lines run.
        lobby.championships = panel;
        Chamoionships championships = Add<Chamoionships>(panel);

        // This is the lobby's own panel, which Build assigns before it calls Championships.
        championships.lobby = lobby.lobby;
        championships.topBanner = Banner("TopBanner", panel.transform);
        championships.bottomBanner = Banner("BottomBanner", panel.transform);
        // Each call to Coin builds a separate coin object, so this panel and the Competition panel
        // do not share one.
        championships.coins = Coin();
        championships.gold = UI("GoldIcon", panel.transform).transform;
        // Both sprites are blank and are told apart only by their names.
        championships.defaultIcon = new Sprite { name = "DefaultIcon" };
        championships.noIcon = new Sprite { name = "NoIcon" };
        Transform bracket = UI("Bracket", panel.transform).transform;
        // The column sizes halve from one level to the next: 8, then 4, then 2 seats.
        championships.level1Player = BracketColumn("Level1", bracket, 8);
        championships.level2Player = BracketColumn("Level2", bracket, 4);
        championships.level3Player = BracketColumn("Level3", bracket, 2);
        Btn("Exit", panel.transform, championships.StopMatching);

        // The search overlay starts hidden, and its Text label is kept as searchMaching.
        championships.searchPlayer = UI("SearchPlayer", panel.transform, false);
        championships.searchMaching = Label("Text", championships.searchPlayer.transform);

        GameObject info = UI("BattleInfo", panel.transform, false);
        championships.battleInfo = info;
        ChamoionshipsInfo pairing = Add<ChamoionshipsInfo>(info);
        // Find looks only at direct children, and PlayerCard puts Icon directly under the card.
        // The stored transform therefore carries the card's HeadIcon, Name and Level.
        pairing.icon1 = PlayerCard("Player1", info.transform).transform.Find("Icon");
        pairing.icon2 = PlayerCard("Player2", info.transform).transform.Find("Icon");
        // The VS object starts inactive and gets an armature component of its own.
        pairing.vsAnim = UI("VS", info.transform, false);
        Add<DragonBones.UnityArmatureComponent>(pairing.vsAnim);

        GameObject result = UI("ChampionshipResult", panel.transform, false);
        championships.championshipResult = result;
        Transform gold = UI("Gold", result.transform).transform;
        // Gold starts at scale 0, and the Back handler passes the same transform to GoldBgReset.
        gold.localScale = Vector3.zero;
        // This object starts inactive and is not stored, so nothing here refers to it except its
        // name.
        UI("CoinsParticleCenter", result.transform, false);
        // Back does three things in order: it calls GoldBgReset on the gold transform, hides the
        // result, and then calls BackLobby with this panel. The panel is created hidden.
        Btn("Back", result.transform, () => { championships.GoldBgReset(gold); result.SetActive(false); lobby.BackLobby(panel); }, false);
    }
}
