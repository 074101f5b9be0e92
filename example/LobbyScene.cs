// Scene 0, the lobby: the objects and inspector values of the start scene.
using LitJson;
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
        JsonData data = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProductConfig.json")));
        foreach (FieldInfo f in typeof(ProductConfig).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            System.Collections.IList list = (System.Collections.IList)JsonMapper.ToObject(data[f.Name].ToJson(), f.FieldType);
            foreach (object item in list)
                foreach (FieldInfo icon in item.GetType().GetFields())
                    if (icon.FieldType == typeof(Sprite)) icon.SetValue(item, new Sprite());
            f.SetValue(config, list);
        }
    }

    public static void Build()
    {
        GameObject init = Obj("DataInit");
        Add<DataInit>(init);
        Catalogue(Add<ProductConfig>(init));
        Add<AudioSource>(Add<SoundManage>(Obj("SoundManage")).gameObject);

        Transform canvas = SinglePlayerScene.Canvas().transform;
        GameObject lobbyPanel = UI("Lobby", canvas);
        Lobby lobby = Add<Lobby>(UI("LobbyManage", canvas));
        lobby.lobby = lobbyPanel;
        lobby.setting = UI("Setting", canvas);
        lobby.back = UI("Back", canvas, false);
        lobby.no_ad = UI("NoAd", canvas);
        lobby.moreAdBtn = UI("More", canvas);
        lobby.loading = SinglePlayerScene.Loading(canvas);
        Btn("Personal", lobbyPanel.transform, () => lobby.BtnClick("Personal"));

        DialogBase dialogs = Add<DialogBase>(UI("Dialogs", canvas));
        dialogs.blackBlock = UI("BlackBlock", dialogs.transform, false);
        dialogs.trial = UI("Trial", dialogs.transform, false);
        dialogs.trial.transform.localScale = Vector3.zero;
        Btn("Play", dialogs.trial.transform, lobby.PlaySinglePlayer);

        // The panels of the other modes, each built in its own file.
        Competition(canvas, lobby);
        Championships(canvas, lobby);
        LanRoom(canvas, lobby);
    }
}
