/*
 * Tests small components built and run inside this process through the Engine and Scene helpers: a
 * vertex gradient, a greyscale image switch, a canvas scaler whose match follows the screen ratio,
 * three kinds of timers under TimerManager, and a rotation lock on a child object. Each test
 * builds its objects inside Engine.Build, then advances the engine with Engine.Frame or Engine.Run
 * and reads the resulting state. Some tests change static state (screen size, time scale,
 * persistent data path) and put screen size and time scale back before asserting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The small components, run in this process by the engine stand-in as Unity runs them.</summary>
public class ComponentsTests
{
    /// <summary>
    /// Builds a parentless UI object named after T, adds T inside Engine.Build and hands the
    /// component out through the captured local.
    /// </summary>
    static T Make<T>() where T : Component
    {
        T component = null;
        Engine.Build(() => component = Scene.UI(typeof(T).Name, null).AddComponent<T>());
        return component;
    }

    [Fact]
    public void GradientColoursByHeight()
    {
        Text title = Make<Text>();
        Gradient gradient = title.gameObject.AddComponent<Gradient>();
        gradient.topColor = new Color32(200, 0, 0, 255);
        gradient.bottomColor = new Color32(0, 0, 200, 255);
        title.text = "A";
        Engine.Frame();
        // After one frame the glyph's mesh has vertices at heights 1 and 0: the top one gets the
        // top colour's red 200, the bottom one the bottom colour's blue 200.
        Assert.Equal(200, title.mesh.Find(v => v.position.y == 1).color.r);
        Assert.Equal(200, title.mesh.Find(v => v.position.y == 0).color.b);

        // Heights 0, 100 and 25 span 0 to 100, so 25 lies a quarter of the way up: red 0 + 0.25 ×
        // 200 = 50, blue 200 − 0.25 × 200 = 150.
        List<UIVertex> vertices = new List<UIVertex>();
        foreach (float y in new[] { 0f, 100f, 25f }) vertices.Add(new UIVertex { position = new Vector3(0, y) });
        gradient.ModifyVertices(vertices);
        Assert.Equal(new Color32(50, 0, 150, 255), vertices[2].color);
    }

    [Fact]
    public void ImageGrayTurnsGreyByLuminanceAndBack()
    {
        Texture2D red = new Texture2D(1, 1);
        red.SetPixels(new[] { new Color(1, 0, 0, 0.5f) });
        Image image = null;
        Engine.Build(() =>
        {
            image = Scene.Img("Icon", null);
            image.sprite = Sprite.Create(red, new Rect(0, 0, 1, 1), Vector2.zero);
            image.gameObject.AddComponent<ImageGray>();
        });
        // A red pixel greys to its luminance, 0.299 × 1, in every colour channel, while alpha
        // stays 0.5.
        image.GetComponent<ImageGray>().IsGray = true;
        Color grey = image.sprite.texture.GetPixel(0, 0);
        Assert.Equal(0.299f, grey.r, 3);
        Assert.Equal(0.299f, grey.b, 3);
        Assert.Equal(0.5f, grey.a, 3);
        image.GetComponent<ImageGray>().IsGray = false;
        // Turning grey off puts back the very same texture object, not a copy.
        Assert.Same(red, image.sprite.texture);
    }

    /// <summary>
    /// A 720 × 1280 screen is expected to match height (1) and a 1080 × 2160 one to match width
    /// (0).
    /// </summary>
    [Theory]
    [InlineData(720, 1280, 1f)]
    [InlineData(1080, 2160, 0f)]
    public void CanvasScaleMatchesByScreenRatio(int width, int height, float match)
    {
        Screen.width = width;
        Screen.height = height;
        // DataInit needs a fresh data folder to start from.
        Application.persistentDataPath = Play.NewDataFolder();
        CanvasScaler scaler = null;
        Engine.Build(() =>
        {
            Scene.Obj("DataInit").AddComponent<DataInit>();
            scaler = SinglePlayerScene.Canvas().GetComponent<CanvasScaler>();
            // Starting from 0.5 means the asserted value can only come from the frame's own
            // adjustment.
            scaler.matchWidthOrHeight = 0.5f;
        });
        Engine.Frame();
        // The default size is restored before the assert, so a failing assert still leaves it in
        // place for other tests.
        Screen.width = 1080;
        Screen.height = 1920;
        Assert.Equal(match, scaler.matchWidthOrHeight);
    }

    [Fact]
    public void TimersTickOnScaledFixedAndUnscaledTime()
    {
        Make<TimerManager>();
        int scaled = 0, fixedTicks = 0, unscaled = 0;
        new Timer(0.5f, 2, () => scaled++).Start();
        new FixedUpdateTimer(0.1f, 100, () => fixedTicks++).Start();
        new UnScaleTimer(0.5f, 2, () => unscaled++).Start();
        // After 0.6 s the 0.5 s timers have each ticked once and the 0.1 s fixed timer six times.
        Engine.Run(0.6f);
        Assert.Equal(1, scaled);
        Assert.Equal(6, fixedTicks);
        Assert.Equal(1, unscaled);
        // With time scale 0, a further 0.5 s moves only the unscaled timer, giving its second
        // tick.
        Time.timeScale = 0;
        Engine.Run(0.5f);
        Time.timeScale = 1;
        Assert.Equal(1, scaled);
        Assert.Equal(6, fixedTicks);
        Assert.Equal(2, unscaled);

        // A finish callback may start its timer again; a tick callback may remove its own timer or
        // one listed before it.
        int restarts = 0, removals = 0, ticks = 0, finishes = 0;
        // early's 10 s interval keeps it from ticking; it exists only to be removed by a later
        // timer's tick.
        Timer again = null, early = new Timer(10, 1, null), self = null;
        again = new Timer(0.1f, 1, null, () => { if (++restarts < 3) again.Start(); });
        self = new Timer(0.1f, 3, () => { ticks++; TimerManager.RemoveTimer(self); }, () => finishes++);
        early.Start();
        new Timer(0.1f, 1, () => { removals++; TimerManager.RemoveTimer(early); }).Start();
        self.Start();
        again.Start();
        Engine.Run(0.6f);
        // again runs three times in 0.6 s (two restarts after the first finish); self ticks once
        // and removes itself, so its finish never runs.
        Assert.Equal(new[] { 3, 1, 1, 0 }, new[] { restarts, removals, ticks, finishes });
    }

    [Fact]
    public void LockRotateTurnsByTheParentsAngle()
    {
        Transform ball = null, child = null;
        Engine.Build(() =>
        {
            ball = Scene.Obj("Bowl").transform;
            child = Scene.Obj("Ball", ball).transform;
            child.gameObject.AddComponent<LockRotate>();
        });
        // The parent is turned 120 degrees about x.
        ball.rotation = Quaternion.Euler(120, 0, 0);
        Engine.Frame();
        // A quaternion's rotation angle is 2·acos(|w|), converted here to degrees.
        double angle = 2 * System.Math.Acos(System.Math.Abs(child.rotation.w)) * 180 / System.Math.PI;
        // The parent is destroyed before the assert so it is gone even if the assert fails.
        Object.DestroyImmediate(ball.gameObject);
        Assert.Equal(120, angle, 1);
    }
}
