// Scene 0, the lobby: the objects and inspector values of the start scene.
using LitJson;
using MogoEngine.UISystem;
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static Scene;

public static partial class LobbyScene
{
    /// <summary>
    /// ProductConfig's catalogues as the scene holds them, read from the data file shipped beside
    /// the game; the icons are blank placeholders.
    /// </summary>
    public static void Catalogue(ProductConfig config)
    {
        // The file is read from the process's base directory, and each top-level key must match a
        // ProductConfig field name. A missing file or key makes the read fail.
        JsonData data = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProductConfig.json")));
        foreach (FieldInfo f in typeof(ProductConfig).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Each field's JSON subtree is written out again and read back into that field's own
            // type. The cast to IList means every public field must hold a list or array.
            System.Collections.IList list = (System.Collections.IList)JsonMapper.ToObject(data[f.Name].ToJson(), f.FieldType);
            foreach (object item in list)
                foreach (FieldInfo icon in item.GetType().GetFields())
                    if (icon.FieldType == typeof(Sprite)) icon.SetValue(item, new Sprite());
            f.SetValue(config, list);
        }
    }

    public static void Build()
    {
        // DataInit and ProductConfig share one object, and the catalogue is filled in as soon as
        // ProductConfig is added.
        GameObject init = Obj("DataInit");
        Add<DataInit>(init);
        Catalogue(Add<ProductConfig>(init));
        // The AudioSource goes on the same object as SoundManage.
        Add<AudioSource>(Add<SoundManage>(Obj("SoundManage")).gameObject);
        Add<TimeManage>(Obj("TimeManage"));
        Add<FunctionInterface>(Obj("FunctionInterface"));

        // The Lobby sits on the canvas, two levels above the mode panels (Canvas/Modes/..., see
        // Modes), which reach it as transform.parent.parent.
        Transform canvas = SinglePlayerScene.Canvas().transform;
        Lobby lobby = Add<Lobby>(canvas.gameObject);
        GameObject lobbyPanel = UI("Lobby", canvas);
        lobby.lobby = lobbyPanel;
        lobby.setting = Btn("Setting", canvas, lobby.Setting).gameObject;
        // Back starts inactive. lobby.personal is read when Back is clicked, so the Competition
        // panel set later in Build is the one it returns from.
        lobby.back = Btn("Back", canvas, () => lobby.BackLobby(lobby.personal), false).gameObject;
        lobby.no_ad = UI("NoAd", canvas);
        lobby.moreAdBtn = Btn("More", canvas, lobby.ShowMore).gameObject;
        // This must come before LanRoom, which copies lobby.loading into LANRoomManage.
        lobby.loading = SinglePlayerScene.Loading(canvas);
        Transform buttons = lobbyPanel.transform;
        Btn("Personal", buttons, () => lobby.BtnClick("Personal"));
        Btn("CheckIn", buttons, lobby.CheckIn);
        // BattlePassTips goes on the Tips image, which sits inside the BattlePass button.
        Add<BattlePassTips>(Img("Tips", Btn("BattlePass", buttons, lobby.BattlePass).transform).gameObject);
        // FreeCoins is made without a handler because ShowVideo belongs to the FreeReward
        // component, which can only be added once the button exists. The listener is added two
        // lines later.
        Button free = Btn("FreeCoins", buttons, null);
        FreeReward freeReward = Add<FreeReward>(free.gameObject);
        freeReward.freeCoinsTime = Label("Time", free.transform);
        free.onClick.AddListener(freeReward.ShowVideo);
        Add<Gradient>(Label("Title", buttons, "Bowling").gameObject);
        Add<ImageGray>(Img("Logo", buttons).gameObject);
        Add<MoveRotate>(Obj("Decoration"));
        // Dialogs runs before the mode panels. The trial's Match handler reads lobby.personal only
        // when clicked, so this order works.
        DialogBase dialogs = Dialogs(canvas, lobby);

        // The panels of the other modes, each built in its own file; then the mode buttons that
        // those files do not add.
        Competition(canvas, lobby);
        Championships(canvas, lobby);
        LanRoom(canvas, lobby);
        // LanRoom has already put "LAN" on the lobby panel, so this loop adds only Global and
        // Championships. Each iteration has its own mode, so each button passes its own name to
        // BtnClick.
        foreach (string mode in new[] { "Global", "Championships", "LAN" })
            if (buttons.Find(mode) == null) Btn(mode, buttons, () => lobby.BtnClick(mode));

        // This wiring comes after Competition and Championships because lobby.championships and
        // lobby.personal are null until those methods run.
        ChampionshipsDialog championship = dialogs.chmpionship.GetComponent<ChampionshipsDialog>();
        championship.lobby = lobby.lobby;
        championship.championships = lobby.championships;
        ExitMatchingDialog exitMatching = dialogs.exitMatching.GetComponent<ExitMatchingDialog>();
        exitMatching.competition = lobby.personal;
        exitMatching.championships = lobby.championships;
        // Messages comes last, so GameMessage is the last child of the canvas.
        Messages(canvas);
    }

    /// <summary>DialogBase and every dialog it shows; all but the level-up start at scale 0.</summary>
    static DialogBase Dialogs(Transform canvas, Lobby lobby)
    {
        DialogBase dialogs = Add<DialogBase>(UI("Dialogs", canvas));
        Transform parent = dialogs.transform;
        // The shared dark backdrop starts inactive. The trial's Match button hides it along with
        // the trial.
        dialogs.blackBlock = UI("BlackBlock", parent, false);

        // The out parameter stores each dialog's object straight into its DialogBase field, while
        // the return value is the dialog's script.
        ChampionshipsDialog championship = Dialog<ChampionshipsDialog>("Championship", parent, out dialogs.chmpionship);
        Btn("Join", dialogs.chmpionship.transform, championship.JoinGame);
        Btn("Close", dialogs.chmpionship.transform, championship.Close);

        CheckInDialog checkIn = Dialog<CheckInDialog>("CheckIn", parent, out dialogs.checkIn);
        checkIn.checkIn = Btn("CheckIn", dialogs.checkIn.transform, checkIn.CheckIn);
        Btn("Close", dialogs.checkIn.transform, checkIn.CloseDialog);
        // Days 4 and 7 are the check-in's own ball and pin; their label is the scene's.
        for (int day = 1; day <= 7; day++)
        {
            // This produces Day1 to Day7. Each day gets Desc, then inactive Blcok and Choose
            // images, and CheckInItem is added only after those children exist.
            GameObject item = UI("Day" + day, dialogs.checkIn.transform);
            Label("Desc", item.transform, day == 4 ? "Ball 5" : day == 7 ? "Pin 3" : "");
            Img("Blcok", item.transform, false);
            Img("Choose", item.transform, false);
            Add<CheckInItem>(item);
        }

        LevelUpDialog levelUp = Dialog<LevelUpDialog>("LevelUp", parent, out dialogs.levelUp);
        levelUp.title = Label("Title", dialogs.levelUp.transform, "Level Up").transform;
        // Dialog already set the LevelUp object to scale 0, and the title inside it starts at
        // scale 0 too. The star, the icon and the OK button start inactive.
        levelUp.title.localScale = Vector3.zero;
        levelUp.star = Img("Star", dialogs.levelUp.transform, false).gameObject;
        levelUp.icon = Img("Icon", dialogs.levelUp.transform, false).gameObject;
        Label("Text", levelUp.icon.transform);
        levelUp.okBtn = Btn("OK", dialogs.levelUp.transform, levelUp.OK, false).gameObject;

        BattleResultDialog result = Dialog<BattleResultDialog>("Result", parent, out dialogs.result);
        // All five amounts start inactive, each with a Value label.
        result.coins = Amount("Coins", dialogs.result.transform);
        result.exp = Amount("Exp", dialogs.result.transform);
        result.coinsBuff = Amount("CoinsBuff", dialogs.result.transform);
        result.expBuff = Amount("ExpBuff", dialogs.result.transform);
        result.coinsLose = Amount("CoinsLose", dialogs.result.transform);
        Btn("OK", dialogs.result.transform, result.Ok);

        SettingDialog setting = Dialog<SettingDialog>("Setting", parent, out dialogs.setting);
        setting.on = new Sprite { name = "On" };
        setting.off = new Sprite { name = "Off" };
        // Each toggle keeps the Image of its button as the background, plus a Block RectTransform
        // inside that Image.
        setting.musicBg = Btn("Music", dialogs.setting.transform, setting.TurnOnOrOffMusic).GetComponent<Image>();
        setting.musicBlock = (RectTransform)UI("Block", setting.musicBg.transform).transform;
        setting.soundBg = Btn("Sound", dialogs.setting.transform, setting.TurnOnOrOffSound).GetComponent<Image>();
        setting.soundBlock = (RectTransform)UI("Block", setting.soundBg.transform).transform;
        Btn("Close", dialogs.setting.transform, setting.CloseDialog);

        ExitMatchingDialog exitMatching = Dialog<ExitMatchingDialog>("ExitMatching", parent, out dialogs.exitMatching);
        Btn("Close", dialogs.exitMatching.transform, exitMatching.Close);
        Btn("Exit", dialogs.exitMatching.transform, exitMatching.StopMatching);

        BattlePassDialog battlePass = Dialog<BattlePassDialog>("BattlePass", parent, out dialogs.battlePass);
        battlePass.coinsIcon = new Sprite { name = "Coins" };
        battlePass.gemsIcon = new Sprite { name = "Gems" };
        battlePass.expProgress = Img("Progress", dialogs.battlePass.transform);
        battlePass.desc = Label("Desc", dialogs.battlePass.transform);
        battlePass.level = Label("Level", dialogs.battlePass.transform);
        // Rows sit in List/Content, so the dialog is three parents above each row.
        battlePass.dataGrid = Add<DataGrid>(UI("List", dialogs.battlePass.transform));
        // The DataGrid's content is a Content RectTransform directly under List.
        battlePass.dataGrid.content = (RectTransform)UI("Content", battlePass.dataGrid.transform).transform;
        battlePass.item = PassRow();
        Btn("Close", dialogs.battlePass.transform, battlePass.CloseDialog);

        BattlePassPreview preview = Dialog<BattlePassPreview>("BattlePassPreview", parent, out dialogs.battlePassPreview);
        Btn("Buy", dialogs.battlePassPreview.transform, preview.BuyBattlePass);
        Btn("Rewards", dialogs.battlePassPreview.transform, preview.ShowBattlePass);
        Btn("Close", dialogs.battlePassPreview.transform, preview.CloseDialog);

        // Trial is not made through Dialog, but it gets the same start: inactive and at scale 0.
        dialogs.trial = UI("Trial", parent, false);
        dialogs.trial.transform.localScale = Vector3.zero;
        Btn("Play", dialogs.trial.transform, lobby.PlaySinglePlayer);
        // From the Competition panel's rooms (SceneChoose) the trial goes on to the match.
        Btn("Match", dialogs.trial.transform, () => { dialogs.trial.SetActive(false); dialogs.blackBlock.SetActive(false); lobby.personal.GetComponent<Competition>().TrialMaching(); });
        return dialogs;
    }

    static T Dialog<T>(string name, Transform parent, out GameObject dialog) where T : Component
    {
        // Every dialog made through this method starts inactive at scale 0, LevelUp included.
        dialog = UI(name, parent, false);
        dialog.transform.localScale = Vector3.zero;
        return Add<T>(dialog);
    }

    /// <summary>One amount of the result dialog: an icon with its "Value".</summary>
    static GameObject Amount(string name, Transform parent)
    {
        // The amount is an inactive image whose number goes in its child Value.
        GameObject amount = Img(name, parent, false).gameObject;
        Label("Value", amount.transform);
        return amount;
    }

    /// <summary>The row prefab of the battle pass list.</summary>
    static GameObject PassRow()
    {
        // The row is built with no parent and passed to Engine.Prefab. The battle pass dialog gets
        // it as its item.
        GameObject row = UI("Item", null);
        Img("Icon", row.transform);
        Transform lv = UI("Lv", row.transform).transform;
        // Three labels share the name Text and differ only by parent: Lv/Bg/Text, Lv/Text and
        // Get/Text.
        Label("Text", UI("Bg", lv).transform);
        Label("Text", lv);
        // The Get button has no handler here; only its label is made.
        Label("Text", Btn("Get", row.transform, null).transform);
        return Engine.Prefab(row);
    }

    /// <summary>GameMessage's notice, money tip and reward pop-up (closed by its OK).</summary>
    static void Messages(Transform canvas)
    {
        GameMessage message = Add<GameMessage>(UI("GameMessage", canvas));
        Transform parent = message.transform;
        // The notice and the money tip start inactive with a CanvasGroup each.
        message.messageObject = Add<CanvasGroup>(UI("Message", parent, false));
        Label("Content", message.messageObject.transform);
        message.moneyObject = Add<CanvasGroup>(UI("Money", parent, false));
        // The money tip holds one image each for Coin, Jewel and Exp, with a Text label under
        // each.
        foreach (string kind in new[] { "Coin", "Jewel", "Exp" })
            Label("Text", Img(kind, message.moneyObject.transform).transform);
        GameObject reward = message.rewardObject = UI("Reward", parent, false);
        // Boom is made with Obj, so it is a plain object with a ParticleSystem and no
        // RectTransform.
        Add<ParticleSystem>(Obj("Boom", reward.transform));
        Transform bg = UI("Bg", reward.transform).transform;
        Label("Text", Img("RewardCoins", bg).transform);
        Label("Text", Img("RewardGems", bg).transform);
        Transform model = UI("RewardModel", bg).transform;
        Img("Icon", model);
        Label("Text", model);
        // OK only deactivates the reward object. The notice and the money tip stay as they are.
        Btn("OK", reward.transform, () => reward.SetActive(false));
    }
}
