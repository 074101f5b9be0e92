// Scene 3, the versus: the objects and inspector values of the scene.
using System.Linq;
using UnityEngine;
using static Scene;

/// <summary>
/// Builds the versus scene: a pool holding the VSPlayerBallController ball, a shadow and a pin set
/// prefab, then a timer, the camera carrying VSPlayerManage with three lanes, and a canvas whose
/// score board holds both players' rows, names, icons and totals, followed by markers, help, the
/// result and loading.
/// </summary>
public static class VersusScene
{
    static GameObject PinSet()
    {
        // Each pin gets a VSPlayerBowl whose index is the i that Pins passes with it.
        GameObject set = SinglePlayerScene.Pins((pin, i) => Add<VSPlayerBowl>(pin).index = i);
        Add<VSPlayerBowlManage>(set).bottles = SinglePlayerScene.Children(set);
        return Engine.Prefab(set);
    }

    public static void Build()
    {
        SinglePlayerScene.Pool(SinglePlayerScene.Ball<VSPlayerBallController>(), SinglePlayerScene.Shadow(), PinSet());
        SinglePlayerScene.Materials();
        Add<TimerManager>(Obj("TimerManager"));
        VSPlayerManage game = Add<VSPlayerManage>(SinglePlayerScene.Camera("GameStart"));
        // Range(1, 3) yields 1, 2 and 3, so Lane is called three times and scenes holds three
        // entries.
        game.scenes = Enumerable.Range(1, 3).Select(SinglePlayerScene.Lane).ToArray();

        Transform canvas = SinglePlayerScene.Canvas().transform;
        game.scoreBoard = UI("Score", canvas);
        Transform board = game.scoreBoard.transform;
        game.player1ScoreItems = SinglePlayerScene.ScoreRow("Player1", board);
        game.player1Name = Label("Player1Name", board);
        game.player1Icon = Img("Player1Icon", board);
        game.player1TotalScore = Label("Player1Total", board);
        game.player2ScoreItems = SinglePlayerScene.ScoreRow("Player2", board);
        game.player2Name = Label("Player2Name", board);
        game.player2Icon = Img("Player2Icon", board);
        game.player2TotalScore = Label("Player2Total", board);
        SinglePlayerScene.Markers(canvas);
        SinglePlayerScene.Help(canvas);
        game.result = UI("Result", canvas, false);
        Label("Value", game.result.transform);
        game.loading = SinglePlayerScene.Loading(canvas);
    }
}
