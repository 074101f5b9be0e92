// Scene 0, the lobby: the panel of the online versus.
using DG.Tweening;
using UnityEngine;
using static Scene;

public static partial class LobbyScene
{
    /// <summary>A player's card: Icon with IconRound/HeadIcon, Name and Level/Value.</summary>
    static GameObject PlayerCard(string name, Transform parent)
    {
        // Icon, Name and Level all sit under Icon rather than directly under the card, so finding
        // "Icon" in a card gives every part of it.
        GameObject card = UI(name, parent);
        Transform icon = UI("Icon", card.transform).transform;
        // HeadIcon is an image inside IconRound, which is an empty UI child of Icon.
        Img("HeadIcon", UI("IconRound", icon).transform);
        Label("Name", icon);
        Label("Value", UI("Level", icon).transform);
        return card;
    }

    static DOTweenAnimation Banner(string name, Transform parent)
    {
        // Both banners on each panel get the same 0.3-second animation duration. No other tween
        // values are set here.
        DOTweenAnimation banner = Add<DOTweenAnimation>(UI(name, parent));
        banner.duration = 0.3f;
        return banner;
    }

    /// <summary>
    /// Img with a null parent makes a root object, because Obj skips SetParent. That object is what
    /// goes to Engine.Prefab.
    /// </summary>
    static GameObject Coin() { return Engine.Prefab(Img("Coin", null).gameObject); }

    static void Competition(Transform canvas, Lobby lobby)
    {
        // Under Canvas/Modes: the panel's script reaches Lobby, on the canvas, as transform.parent.parent.
        GameObject panel = UI("Competition", canvas.Find("Modes") ?? UI("Modes", canvas).transform, false);
        // Build's back button, the trial's Match button and ExitMatchingDialog all reach this
        // panel through lobby.personal. The two buttons read it only when clicked, so it may be
        // set after Dialogs runs.
        lobby.personal = panel;
        Competition competition = Add<Competition>(panel);

        // The cast relies on UI having added a RectTransform to Title.
        competition.title = (RectTransform)UI("Title", panel.transform).transform;
        competition.topBanner = Banner("TopBanner", panel.transform);
        competition.bottomBanner = Banner("BottomBanner", panel.transform);
        competition.facebookLoginBtn = Btn("FacebookLogin", panel.transform, competition.LoginFacebook).gameObject;
        // A null handler means Btn adds no listener, so the Equipment button does nothing when
        // clicked from here.
        competition.EquipmentBtn = Btn("Equipment", panel.transform, null).gameObject;
        competition.coins = Coin();

        // The rooms, one a page, paged by swipe (the list's end of drag calls TouchMove) and arrows.
        competition.scenes = UI("Scenes", panel.transform);
        UUICenterOnChild list = Add<UUICenterOnChild>(UI("Rooms", competition.scenes.transform));
        competition.sceneList = list;
        // The page index passed to onCenter is ignored; TouchMove gets no argument.
        list.onCenter = page => competition.TouchMove();
        for (int i = 0; i < 3; i++)
        {
            // Copying i gives each lambda its own value. Without the copy, all three buttons would
            // share the loop variable and see 3 after the loop. Room1 to Room3 call SceneChoose
            // with 0, 1 and 2.
            int room = i;
            Btn("Room" + (i + 1), list.transform, () => competition.SceneChoose(room));
        }
        // MoveScene runs before the list re-centres. Left passes true and steps back one page, so
        // from page 1 it calls CenterOn(0). Right passes false and steps forward one page.
        competition.leftButton = Btn("Left", competition.scenes.transform, () => { competition.MoveScene(true); list.CenterOn(list.GetCurrentPageIndex() - 1); }).transform;
        competition.rightButton = Btn("Right", competition.scenes.transform, () => { competition.MoveScene(false); list.CenterOn(list.GetCurrentPageIndex() + 1); }).transform;

        // The matching panel: the two cards, the map with the searching marker, the prize, the VS.
        GameObject vs = UI("VSPanel", panel.transform, false);
        competition.vsPanel = vs;
        competition.player1 = PlayerCard("Player1", vs.transform);
        competition.player2 = PlayerCard("Player2", vs.transform);
        // The world map starts inactive with a tween of its own. Its Player child is the searching
        // marker and is not stored.
        competition.worldMap = UI("WorldMap", vs.transform, false);
        Add<DOTweenAnimation>(competition.worldMap);
        UI("Player", competition.worldMap.transform);
        // The prize's Num label sits under an inactive Coins object, and neither is stored.
        Label("Num", UI("Coins", vs.transform, false).transform);
        Add<DragonBones.UnityArmatureComponent>(UI("VS", vs.transform, false));
        // These two coin anchors stay active and are stored only as transforms, unlike the
        // inactive Coins group above.
        competition.coins1 = UI("CoinsLeft", vs.transform).transform;
        competition.coins2 = UI("CoinsRight", vs.transform).transform;
        competition.exitMatchingBtn = Btn("ExitMatching", vs.transform, competition.StopMatching).gameObject;
    }
}
