// Scene 1, single player: the objects and inspector values of the single-player scene.
using PathologicalGames;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scene;

public static class SinglePlayerScene
{
    /// <summary>
    /// The ten pins in their triangle, 0.3 apart, pin 0 nearest the ball; pin adds a pin's own
    /// script by its index.
    /// </summary>
    public static GameObject Pins(System.Action<GameObject, int> pin)
    {
        // All ten pins are direct children of this Bottle object.
        GameObject set = Obj("Bottle");
        // Row r holds r + 1 pins, so rows 0 to 3 give 1 + 2 + 3 + 4 = 10 pins, and i runs from 0
        // to 9 across them.
        for (int row = 0, i = 0; row < 4; row++)
            for (int k = 0; k <= row; k++, i++)
            {
                GameObject p = Obj("Pin" + i, set.transform);
                p.tag = "Bowl";
                // Each row is centred on x = 0. For example, row 3 with k = 0 gives x = (0 − 1.5)
                // × 0.3 = −0.45 and z = 3 × 0.26 = 0.78, while pin 0 sits at the origin.
                p.transform.localPosition = new Vector3((k - row / 2f) * 0.3f, 0, row * 0.26f);
                Add<Rigidbody>(p);
                Add<MeshRenderer>(p);
                // The callback runs after the Rigidbody and MeshRenderer are added, so the script
                // it adds finds them already on the pin.
                pin(p, i);
            }
        return set;
    }

    /// <summary>
    /// This returns the direct children in sibling order, which for a pin set is Pin0 to Pin9.
    /// </summary>
    public static GameObject[] Children(GameObject set) { return set.transform.Cast<Transform>().Select(t => t.gameObject).ToArray(); }

    static GameObject PinSet()
    {
        GameObject set = Pins((pin, i) => Add<Bowl>(pin).index = i);
        // BottleManage's list follows pin order, so bottles[i] is the pin whose Bowl has index i.
        Add<BottleManage>(set).bottles = Children(set);
        return Engine.Prefab(set);
    }

    /// <summary>The ball with its controller T and the child that turns with it.</summary>
    public static GameObject Ball<T>() where T : Component
    {
        // The ball object is named "Bowl" and tagged "Ball"; the pins are tagged "Bowl".
        GameObject ball = Obj("Bowl");
        ball.tag = "Ball";
        Add<Rigidbody>(ball);
        Add<MeshRenderer>(ball);
        Add<T>(ball);
        // LockRotate goes on the child named "Ball", not on the root.
        Add<LockRotate>(Obj("Ball", ball.transform));
        return Engine.Prefab(ball);
    }

    public static GameObject Shadow()
    {
        GameObject shadow = Obj("BallShadow");
        // The shadow's renderer starts disabled.
        Add<MeshRenderer>(shadow).enabled = false;
        return Engine.Prefab(shadow);
    }

    /// <summary>The pool "GamePool" with the ball, its shadow and the pin set.</summary>
    public static void Pool(params GameObject[] prefabs)
    {
        SpawnPool pool = Add<SpawnPool>(Obj("GamePool"));
        // The pool's prefabs keep the order of the arguments: ball, shadow, pin set.
        pool.poolName = "GamePool";
        pool.prefabs = prefabs.Select(p => p.transform).ToList();
    }

    /// <summary>A lane scene prefab, the pins placed under it at z -8.1, with its shadow.</summary>
    public static GameObject Lane(int i)
    {
        GameObject lane = Obj("Lane" + i);
        // Each lane is placed at z = 16.5, and its LaneShadow child carries a tag of its own.
        lane.transform.position = new Vector3(0, 0, 16.5f);
        Obj("LaneShadow", lane.transform).tag = "LaneShadow";
        return Engine.Prefab(lane);
    }

    /// <summary>The camera with its start animation, whose event at the end calls GameStart.</summary>
    public static GameObject Camera(string startEvent)
    {
        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = GlobalVariable.cameraDefaultPosition;
        camera.transform.rotation = Quaternion.Euler(GlobalVariable.cameraDefaultRotation);
        Add<UnityEngine.Camera>(camera);
        Add<CameraInit>(camera);
        Animation animation = Add<Animation>(camera);
        // The event is set at 1.5 seconds, the same as the clip length, so it fires at the clip's
        // last moment.
        animation.clip.length = 1.5f;
        animation.clip.events = new[] { new AnimationEvent { functionName = startEvent, time = 1.5f } };
        return camera;
    }

    public static void Materials()
    {
        MaterialsManage materials = Add<MaterialsManage>(Obj("Materials"));
        materials.ballMaterial = new Material { name = "Ball" };
        materials.pinMaterial = new Material { name = "Pin" };
        materials.laneMaterial = new Material { name = "Lane" };
    }

    public static void Help(Transform canvas)
    {
        GameObject help = UI("GameHelp", canvas);
        Add<GameHelp>(help);
        Add<DragonBones.UnityArmatureComponent>(UI("Help", help.transform, false));
        Add<DragonBones.UnityArmatureComponent>(UI("Phone", help.transform, false));
    }

    /// <summary>A row of five ScoreItem cells: two balls and the total, three balls in the last.</summary>
    public static ScoreItem[] ScoreRow(string name, Transform parent)
    {
        GameObject row = UI(name, parent);
        ScoreItem[] cells = new ScoreItem[5];
        // In each cell, the labels come first and the inactive Block comes last. Block is not part
        // of scoreTexts.
        for (int i = 0; i < 5; i++)
        {
            GameObject cell = UI("Round" + (i + 1), row.transform);
            cells[i] = Add<ScoreItem>(cell);
            int balls = i == 4 ? 3 : 2;
            cells[i].scoreTexts = Enumerable.Range(1, balls + 1).Select(b => Label(b > balls ? "Score" : "Ball" + b, cell.transform)).ToArray();
            Img("Block", cell.transform, false);
        }
        return cells;
    }

    /// <summary>The pin markers of the ten pins.</summary>
    public static void Markers(Transform canvas)
    {
        Bottle bottle = Add<Bottle>(UI("Bottle", canvas));
        bottle.bottleOn = new Sprite { name = "BottleOn" };
        bottle.bottleOff = new Sprite { name = "BottleOff" };
        // Pin0 to Pin9 follow the same order as the pins, and all ten start with bottleOn.
        bottle.bottleImage = Enumerable.Range(0, 10).Select(i => Img("Pin" + i, bottle.transform)).ToArray();
        foreach (Image image in bottle.bottleImage) image.sprite = bottle.bottleOn;
    }

    /// <summary>An effect that plays once; its clip's event at the end destroys it.</summary>
    public static void Effect(string name, Transform parent)
    {
        GameObject effect = UI(name, parent);
        Animation animation = Add<Animation>(effect);
        animation.playAutomatically = true;
        // The destroy event is placed at one second into the clip. DestoryObj is added to the same
        // object to receive it.
        animation.clip.events = new[] { new AnimationEvent { functionName = "DestoryGameObject", time = 1 } };
        Add<DestoryObj>(effect);
    }

    public static GameObject Loading(Transform canvas)
    {
        // Loading starts hidden and is returned so the caller can store it.
        GameObject loading = UI("Loading", canvas, false);
        Add<Loading>(loading);
        return loading;
    }

    public static GameObject Canvas()
    {
        // The canvas is a root object carrying Canvas, CanvasScaler and CanvasScale.
        GameObject canvas = UI("Canvas", null);
        Add<Canvas>(canvas);
        Add<CanvasScaler>(canvas);
        Add<CanvasScale>(canvas);
        return canvas;
    }

    public static void Build()
    {
        // The pool is built first, before the camera and GameManage are created.
        Pool(Ball<BallController>(), Shadow(), PinSet());
        Materials();
        GameObject camera = Camera("GameStart");
        GameManage game = Add<GameManage>(camera);
        // Range(1, 3) gives 1, 2, 3, so scenes holds Lane1, Lane2 and Lane3 in that order.
        game.scenes = Enumerable.Range(1, 3).Select(Lane).ToArray();

        Transform canvas = Canvas().transform;
        game.scoreItems = ScoreRow("Score", canvas);
        game.totalScore = Label("Total", canvas);
        game.playerName = Label("PlayerName", canvas);
        game.playerIcon = Img("PlayerIcon", canvas);
        Markers(canvas);
        Help(canvas);
        Effect("StartEffect", canvas);

        game.pause = UI("Pause", canvas, false);
        // Each Resume button hides its own panel and then calls GameResume.
        Btn("Resume", game.pause.transform, () => { game.pause.SetActive(false); game.GameResume(); });
        Btn("Menu", game.pause.transform, game.Menu);
        game.pauseForAd = UI("PauseForAd", canvas, false);
        Btn("Resume", game.pauseForAd.transform, () => { game.pauseForAd.SetActive(false); game.GameResume(); });
        Btn("Menu", game.pauseForAd.transform, game.Menu);
        game.result = UI("Result", canvas, false);
        // The result shows its score in Value under a Score child, which sits beside the Menu
        // button.
        Label("Value", UI("Score", game.result.transform).transform);
        Btn("Menu", game.result.transform, game.Menu);
        game.loading = Loading(canvas);
    }
}
