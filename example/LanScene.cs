// Scene 2, the LAN match: the objects and inspector values of the scene.
using System.Linq;
using UnityEngine;
using static Scene;

public static class LanScene
{
    /// <summary>A player's name, row of five cells (two balls and the total, three in the last) and total.</summary>
    static MultiPlayerScoreItem[] ScoreRow(string name, Transform parent, bool isServer)
    {
        // The row object holds the five cells as its children, named Round1 to Round5.
        GameObject row = UI(name, parent);
        // Each item's index is zero-based, so it is one less than the number in its cell's name:
        // Round1 gets index 0 and Round5 gets index 4.
        return Enumerable.Range(0, 5).Select(i =>
        {
            GameObject cell = UI("Round" + (i + 1), row.transform);
            MultiPlayerScoreItem item = Add<MultiPlayerScoreItem>(cell);
            item.index = i;
            // The same flag goes to every cell of the row; Build passes true for the server's row
            // and false for the client's.
            item.isServer = isServer;
            int balls = i == 4 ? 3 : 2;
            // Cells 0 to 3 have balls = 2, so b runs 1..3 and gives Ball1, Ball2, Score. Cell 4
            // has balls = 3 and gives Ball1, Ball2, Ball3, Score. In both cases the total is the
            // last entry of scoreTexts.
            item.scoreTexts = Enumerable.Range(1, balls + 1).Select(b => Label(b > balls ? "Score" : "Ball" + b, cell.transform)).ToArray();
            return item;
        }).ToArray();
    }

    public static void Build()
    {
        // The pool gets the same ball, shadow and pin layout as the single-player scene. Here the
        // ball carries MultiPlayerBallController, and the pins carry MultiPlayerBowl with indices
        // 0 to 9 instead of Bowl. No BottleManage is added to this pin set.
        SinglePlayerScene.Pool(SinglePlayerScene.Ball<MultiPlayerBallController>(), SinglePlayerScene.Shadow(),
            Engine.Prefab(SinglePlayerScene.Pins((pin, i) => Add<MultiPlayerBowl>(pin).index = i)));
        // These are the same three named materials as SinglePlayerScene.Materials, but on
        // MultiPlayerMaterialsManage.
        MultiPlayerMaterialsManage materials = Add<MultiPlayerMaterialsManage>(Obj("Materials"));
        materials.ballMaterial = new Material { name = "Ball" };
        materials.pinMaterial = new Material { name = "Pin" };
        materials.laneMaterial = new Material { name = "Lane" };
        // With a null start event, the camera clip's end event names no function, unlike the
        // single-player scene's GameStart.
        MultiPlayerManage game = Add<MultiPlayerManage>(SinglePlayerScene.Camera(null));

        Transform canvas = SinglePlayerScene.Canvas().transform;
        // Under Score, the children come in creation order: ServerName, the Server row,
        // ServerTotal, ClientName, the Client row, ClientTotal.
        game.score = UI("Score", canvas);
        game.serverName = Label("ServerName", game.score.transform);
        game.serverScoreItems = ScoreRow("Server", game.score.transform, true);
        game.serverTotal = Label("ServerTotal", game.score.transform);
        game.clientName = Label("ClientName", game.score.transform);
        game.clientScoreItems = ScoreRow("Client", game.score.transform, false);
        game.clientTotal = Label("ClientTotal", game.score.transform);
        game.message = Label("Message", canvas);
        SinglePlayerScene.Help(canvas);
        // The result panel starts inactive and holds the Winner label and the Menu button.
        game.result = UI("Result", canvas, false);
        game.winner = Label("Winner", game.result.transform);
        Btn("Menu", game.result.transform, game.Menu);
        game.loading = SinglePlayerScene.Loading(canvas);
    }
}
