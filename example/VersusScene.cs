// Scene 3, the versus: the objects and inspector values of the scene.
using System.Linq;
using UnityEngine;
using static Scene;

public static class VersusScene
{
    /// <summary>The ten pins of the versus, placed as single player's.</summary>
    static GameObject PinSet()
    {
        GameObject set = Obj("Bottle");
        VSPlayerBowlManage manage = Add<VSPlayerBowlManage>(set);
        manage.bottles = new GameObject[10];
        for (int row = 0, i = 0; row < 4; row++)
            for (int k = 0; k <= row; k++, i++)
            {
                GameObject pin = Obj("Pin" + i, set.transform);
                pin.tag = "Bowl";
                pin.transform.localPosition = new Vector3((k - row / 2f) * 0.3f, 0, row * 0.26f);
                Add<Rigidbody>(pin);
                Add<MeshRenderer>(pin);
                Add<VSPlayerBowl>(pin).index = i;
                manage.bottles[i] = pin;
            }
        return Engine.Prefab(set);
    }

    static GameObject Ball()
    {
        GameObject ball = Obj("Bowl");
        ball.tag = "Ball";
        Add<Rigidbody>(ball);
        Add<MeshRenderer>(ball);
        Add<VSPlayerBallController>(ball);
        Add<LockRotate>(Obj("Ball", ball.transform));
        return Engine.Prefab(ball);
    }

    public static void Build()
    {
        SinglePlayerScene.Pool(Ball(), SinglePlayerScene.Shadow(), PinSet());
        SinglePlayerScene.Materials();
        Add<TimerManager>(Obj("TimerManager"));
        VSPlayerManage game = Add<VSPlayerManage>(SinglePlayerScene.Camera("GameStart"));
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
