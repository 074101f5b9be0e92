// Stand-in for DOTween (DG.Tweening), the tweening plug-in: only the members the game calls.
// Tweens move their values over game time (Time.deltaTime, so Time.timeScale = 0 stops them),
// ticked each frame by a hidden "[DOTween]" object. A tween whose target is destroyed is killed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, InQuad, OutQuad, InCirc, OutCirc, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum ScrambleMode { None, All }

    public abstract class Tween
    {
        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Object target;
        internal bool started, done;

        internal bool TargetGone { get { return !ReferenceEquals(target, null) && target == null; } }

        /// <summary>Moves to time t (from creation, delay included); true once finished.</summary>
        internal bool Goto(float t)
        {
            if (t < delay) return false;
            if (!started) { started = true; OnStart(); }
            float d = t - delay;
            bool finished = loops >= 0 && d >= duration * Mathf.Max(loops, 1);
            Render(finished ? End(loops, loopType, duration) : Local(d, duration, loopType));
            return finished;
        }

        /// <summary>Where the last loop ends: the start after an even number of Yoyo loops.</summary>
        internal static float End(int loops, LoopType type, float dur)
        {
            return type == LoopType.Yoyo && Mathf.Max(loops, 1) % 2 == 0 ? 0 : dur;
        }

        /// <summary>Time within the current loop, run backwards on odd Yoyo loops.</summary>
        internal static float Local(float d, float dur, LoopType type)
        {
            if (dur <= 0) return dur;
            int loop = (int)(d / dur);
            float local = Mathf.Clamp(d - loop * dur, 0, dur);
            return type == LoopType.Yoyo && loop % 2 == 1 ? dur - local : local;
        }

        internal static float Evaluate(Ease ease, float x)
        {
            x = Mathf.Clamp01(x);
            switch (ease)
            {
                case Ease.InQuad: return x * x;
                case Ease.OutQuad: return 1 - (1 - x) * (1 - x);
                case Ease.InCirc: return 1 - Mathf.Sqrt(1 - x * x);
                case Ease.OutCirc: return Mathf.Sqrt(1 - (x - 1) * (x - 1));
                case Ease.OutBounce:
                    // Four falling arcs of shrinking height, landing at 1.
                    const float k = 7.5625f;
                    if (x < 1 / 2.75f) return k * x * x;
                    if (x < 2 / 2.75f) { x -= 1.5f / 2.75f; return k * x * x + 0.75f; }
                    if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return k * x * x + 0.9375f; }
                    x -= 2.625f / 2.75f; return k * x * x + 0.984375f;
                default: return x;
            }
        }

        internal virtual void OnStart() { }
        internal abstract void Render(float localTime);
    }

    /// <summary>A tween of one value; its start value is read when it starts (after its delay).</summary>
    public class Tweener : Tween
    {
        readonly Func<Action<float>> begin;
        Action<float> apply;

        internal Tweener(Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target; this.duration = duration; this.begin = begin;
            DOTween.Add(this);
        }

        internal override void OnStart() { apply = begin(); }
        internal override void Render(float t) { apply(Evaluate(ease, duration <= 0 ? 1 : t / duration)); }
    }

    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

        internal Sequence() { DOTween.Add(this); }

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Remove(t);
            items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            duration = Mathf.Max(duration, atPosition + t.delay + t.duration * Mathf.Max(t.loops, 1));
            return this;
        }

        internal override void Render(float t)
        {
            foreach (var item in items)
            {
                Tween tw = item.Value;
                if (t < item.Key || tw.done || tw.TargetGone) continue;
                // Once the sequence is over, every child is put at its end.
                if (tw.Goto(t >= duration ? float.PositiveInfinity : t - item.Key)) { tw.done = true; if (tw.onComplete != null) tw.onComplete(); }
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> live = new List<Tween>();
        static DOTweenComponent runner;

        public static Sequence Sequence() { return new Sequence(); }

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(go);
            }
            live.Add(t);
        }

        internal static void Remove(Tween t) { live.Remove(t); }

        internal static void Kill(Object target)
        {
            foreach (Tween t in live) if (ReferenceEquals(t.target, target)) t.Kill();
        }

        internal static void Tick(float dt)
        {
            foreach (Tween t in live.ToArray())
            {
                if (t.done) continue;
                if (t.TargetGone) { t.done = true; continue; }
                t.elapsed += dt;
                if (!t.Goto(t.elapsed)) continue;
                t.done = true;
                if (t.onComplete != null) t.onComplete();
            }
            live.RemoveAll(t => t.done);
        }
    }

    /// <summary>The hidden ticker; the engine calls its Update each frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Tick(Time.deltaTime); }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween where it is, without its OnComplete.</summary>
        public static void Kill(this Tween t) { t.done = true; }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float f) { return a + (b - a) * f; }

        /// <summary>Stops the target's tweens without completing them: their OnComplete does not run.</summary>
        public static void DOKill(this Component target) { DOTween.Kill(target); }

        static Tweener Move(Transform t, float d, bool local, Func<Vector3, Vector3> end)
        {
            return new Tweener(t, d, () =>
            {
                Vector3 a = local ? t.localPosition : t.position, b = end(a);
                return f =>
                {
                    Vector3 v = a + (b - a) * f;
                    if (local) t.localPosition = v; else t.position = v;
                };
            });
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) { return Move(t, duration, false, a => endValue); }
        public static Tweener DOMoveX(this Transform t, float endValue, float duration) { return Move(t, duration, false, a => new Vector3(endValue, a.y, a.z)); }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) { return Move(t, duration, true, a => endValue); }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) { return Move(t, duration, true, a => new Vector3(endValue, a.y, a.z)); }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) { return Move(t, duration, true, a => new Vector3(a.x, endValue, a.z)); }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, duration, () =>
            {
                Vector3 a = t.localScale, b = new Vector3(endValue, endValue, endValue);
                return f => t.localScale = a + (b - a) * f;
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration)
        {
            return new Tweener(t, duration, () =>
            {
                float a = t.anchoredPosition.y;
                return f => t.anchoredPosition = new Vector2(t.anchoredPosition.x, Lerp(a, endValue, f));
            });
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return new Tweener(g, duration, () =>
            {
                float a = g.color.a;
                return f => { Color c = g.color; c.a = Lerp(a, endValue, f); g.color = c; };
            });
        }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return new Tweener(g, duration, () =>
            {
                float a = g.alpha;
                return f => g.alpha = Lerp(a, endValue, f);
            });
        }

        /// <summary>Types endValue in from the left; the rest shows the old text, or random
        /// characters with ScrambleMode.All.</summary>
        public static Tweener DOText(this Text t, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            string pool = string.IsNullOrEmpty(scrambleChars) ? chars : scrambleChars;
            return new Tweener(t, duration, () =>
            {
                string start = t.text ?? "";
                return f =>
                {
                    int n = Mathf.Clamp(Mathf.RoundToInt(endValue.Length * f), 0, endValue.Length);
                    string rest;
                    if (scrambleMode == ScrambleMode.None) rest = n < start.Length ? start.Substring(n) : "";
                    else
                    {
                        var sb = new System.Text.StringBuilder();
                        for (int i = n; i < endValue.Length; i++) sb.Append(pool[UnityEngine.Random.Range(0, pool.Length)]);
                        rest = sb.ToString();
                    }
                    // This stub never reads richTextEnabled, so rich text tags are typed in one
                    // character at a time like any other text. DOTween with richTextEnabled keeps
                    // such tags whole.
                    t.text = endValue.Substring(0, n) + rest;
                };
            });
        }
    }

    /// <summary>
    /// An editor-set tween on its own object: moves localPosition from where it was when first
    /// used to that plus endValueV3, over duration with easeType and loops (-1 loops forever).
    /// DOPlayForward plays toward the end, DOPlayBackwards toward the start, DOPause holds it;
    /// autoPlay plays it forward from Start. Runs in this object's Update, on game time.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public Vector3 endValueV3;
        public bool autoPlay;

        Vector3 from;
        bool ready, playing;
        float time;
        int direction = 1;

        void Init()
        {
            if (ready) return;
            ready = true;
            from = transform.localPosition;
        }

        void Start() { if (autoPlay) DOPlayForward(); }

        public void DOPlayForward() { Init(); direction = 1; playing = true; }
        public void DOPlayBackwards() { Init(); direction = -1; playing = true; }
        public void DOPause() { playing = false; }

        void Update()
        {
            if (!playing) return;
            float full = loops < 0 ? float.MaxValue : duration * Mathf.Max(loops, 1);
            time = Mathf.Clamp(time + direction * Time.deltaTime, 0, full);
            if (time <= 0 || time >= full) playing = false;
            float local = time >= full ? Tween.End(loops, loopType, duration) : Tween.Local(time, duration, loopType);
            // This stub always moves relative to the starting position, to from plus endValueV3.
            // DOTween's DOTweenAnimation does that only when its isRelative flag is set; otherwise
            // it moves to endValueV3 itself.
            transform.localPosition = from + endValueV3 * Tween.Evaluate(easeType, duration <= 0 ? 1 : local / duration);
        }
    }
}
