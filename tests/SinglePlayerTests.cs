/*
 * Drives single-player games through the example process and checks the score board it prints,
 * plus two in-process scene checks. Game prepends the lobby clicks that start a trial game,
 * expands each throw into input lines with a settling wait, and ends with a dump of the canvas.
 * ResetStandsAPinBack builds a lane and pin set through Engine, disturbs one pin and fires
 * BottleReset, with the caller supplying the pin and manager components. The frame-pacing test
 * changes the shared Engine.frameTime and restores it in finally.
 */
using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>Single player through the example: a throw down the middle, at a side, into the gutter.</summary>
public class SinglePlayerTests
{
    /// <summary>
    /// Vertical drags at a fixed screen x; with the seed fixed by Play.Run, the same x knocks down
    /// the same pins each run, which the score assertions rely on.
    /// </summary>
    const string Middle = "drag 620 300 620 700", Side = "drag 800 300 800 700", Spare = "drag 420 300 420 700";
    /// <summary>
    /// Tilt 1 is held through the throw and its six-second settle, then tilt 0 restores a straight
    /// lane for the next entry.
    /// </summary>
    static readonly string[] Gutter = { "tilt 1", Middle, "wait 6", "tilt 0" };

    static string Game(params string[] throws)
    {
        string[] start = { "wait 2", "click Canvas/Lobby/Personal", "wait 1", "click Canvas/Dialogs/Trial/Play", "wait 3" };
        // The word gutter expands to Gutter, drags get six seconds to roll and settle, and any
        // other command such as a key or click gets one second.
        return Play.Run(Play.NewDataFolder(), start.Concat(throws.SelectMany(t => t == "gutter" ? Gutter : t.StartsWith("drag") ? new[] { t, "wait 6" } : new[] { t, "wait 1" }))
            .Concat(new[] { "show Canvas" }).ToArray());
    }

    [Fact]
    public void PlaysFiveFramesPausesAndReturnsToTheLobby()
    {
        // Traced: strike then 6 and a spare gives 20, the spare then a gutter gives 10, two
        // gutters give 0, and the last four middle throws are strikes, with frame 4 and the
        // three-ball frame 5 each giving 30, so 90 in all.
        string output = Game(Middle, "key F12", "click Canvas/Pause/Resume", Side, Spare, "gutter", "gutter", Middle, Middle, Middle, Middle,
            "show Canvas", "click Canvas/Result/Menu", "wait 2", "click Canvas/Lobby/Personal");
        Assert.Contains("Round1/Ball1: X\nCanvas/Score/Round1/Ball2: \nCanvas/Score/Round1/Score: 20", output);
        Assert.Contains("Round2/Ball1: 6\nCanvas/Score/Round2/Ball2: /\nCanvas/Score/Round2/Score: 10", output);
        Assert.Contains("Round3/Ball1: 0\nCanvas/Score/Round3/Ball2: 0\nCanvas/Score/Round3/Score: \n", output);
        Assert.Contains("Canvas/Total: Total : 90", output);
        Assert.Contains("Canvas/Result/Score/Value: 90", output);
        Assert.DoesNotContain("?", output);
    }

    [Fact]
    public void StrikeAndSpareBonusesReachAcrossFrames()
    {
        // Traced: strike, strike, 6 spare, 0 0, then three strikes. Frame 1 is 10+10+6=26, frame 2
        // is 10+6+4=20, frame 3 is 10+0=10, frame 5 is 30, so 86.
        string output = Game(Middle, Middle, Side, Spare, "gutter", "gutter", Middle, Middle, Middle);
        Assert.Contains("Round1/Score: 26", output);
        Assert.Contains("Round2/Score: 20", output);
        Assert.Contains("Round3/Score: 10", output);
        Assert.Contains("Canvas/Result/Score/Value: 86", output);
    }

    [Fact]
    public void LastFrameEndsAfterTwoBallsWithoutStrikeOrSpare()
    {
        // Frames 1 to 4 score 0 and frame 5 is 6 then 0, so no third ball is given and the total
        // is 6.
        string output = Game("gutter", "gutter", "gutter", "gutter", "gutter", "gutter", "gutter", "gutter", Side, "gutter");
        Assert.Contains("Canvas/Result/Score/Value: 6", output);
        Assert.Contains("Round5/Ball2: 0", output);
    }

    /// <summary>
    /// A pin set placed under a lane away from the origin, as the game places it; one pin is moved
    /// and tipped, then BottleReset stands it back where it was under the set.
    /// </summary>
    public static void ResetStandsAPinBack(Action<GameObject, int> pin, Action<GameObject> manage)
    {
        GameObject lane = null, set = null;
        Engine.Build(() =>
        {
            lane = Scene.Obj("Lane");
            lane.transform.position = new Vector3(0, 0, 16.5f);
            set = SinglePlayerScene.Pins(pin);
            set.transform.SetParent(lane.transform, false);
            set.transform.localPosition = new Vector3(0, 0, -8.1f);
            manage(set);
        });
        // Positions are compared in the set's local space, so the lane's 16.5 and the set's -8.1
        // offsets must not leak into where the pin is stood back.
        Transform moved = SinglePlayerScene.Children(set)[4].transform;
        Vector3 start = moved.localPosition;
        moved.localPosition += new Vector3(0.1f, 0, 0.2f);
        moved.localRotation = Quaternion.Euler(10, 0, 0);
        EventsManage.GetInstance().TriggerEvent(EventsKey.BottleReset);
        // The lane is destroyed before the assertion, so a failing check leaves nothing behind in
        // the scene.
        UnityEngine.Object.DestroyImmediate(lane);
        Assert.Equal(start, moved.localPosition);
    }

    [Fact]
    public void ResetStandsThePinsBackUnderTheLane()
    {
        // Single-player pins use Bowl and BottleManage; the versus tests pass their own components
        // to the same helper.
        ResetStandsAPinBack((pin, i) => pin.AddComponent<Bowl>().index = i, set => set.AddComponent<BottleManage>().bottles = SinglePlayerScene.Children(set));
    }

    [Fact]
    public void PressesAreSeenWhenFramesOutpaceThePhysicsSteps()
    {
        // The game asks for 60 frames a second; physics steps every 0.02 s, so some frames have no step.
        Engine.frameTime = 1f / 60;
        try
        {
            Engine.Build(() =>
            {
                SinglePlayerScene.Pool(SinglePlayerScene.Ball<BallController>(), SinglePlayerScene.Shadow());
                SinglePlayerScene.Camera(null);
                Scene.Obj("Sound").AddComponent<SoundManage>();
                SinglePlayerScene.Help(SinglePlayerScene.Canvas().transform);
            });
            GlobalVariable.gamePool = PoolManager.Pools["GamePool"];
            GlobalVariable.isGameOver = false;
            Transform ball = GlobalVariable.gamePool.Spawn("Bowl", new Vector3(0, 0.2f, -9.2f), Quaternion.identity);
            ball.GetComponent<BallController>().InitBowl();
            // Six taps held still for four frames, one frame apart: one press falls in a frame without a step.
            for (int i = 0; i < 30; i++)
            {
                // i % 5 < 4 holds the touch at one point for four frames and lifts it on the
                // fifth, so thirty frames give six taps.
                Input.SetTouch(i % 5 < 4 ? new Vector2(540, 300) : (Vector2?)null);
                Engine.Frame();
            }
            // The ball leaves kinematic mode only when a throw starts, and still taps must not
            // throw it.
            bool thrown = !ball.GetComponent<Rigidbody>().isKinematic;
            UnityEngine.Object.DestroyImmediate(GlobalVariable.gamePool.gameObject);
            Assert.False(thrown);
        }
        finally
        {
            // Runs even when an assertion fails, because frameTime is static and later scene
            // builds depend on the 0.02 s step.
            Engine.frameTime = 0.02f;
        }
    }
}
