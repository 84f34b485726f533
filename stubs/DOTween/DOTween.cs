// Stand-in for DOTween (DG.Tweening): tweens that move their value over the frames the engine
// runs, with easing, delay, kill, sequences and OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InCirc, OutCirc, InOutCirc, InBack, OutBack, OutBounce }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum LoopType { Restart, Yoyo, Incremental }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool killed, started, playing = true;
        internal int loops = 1;
        internal Func<bool> targetAlive = () => true;
        internal object target;
        public bool IsActive() => !killed;
        public bool IsPlaying() => !killed && playing;
        public void Kill(bool complete = false) { if (complete && !killed) Apply(1); killed = true; }
        public void Pause() => playing = false;
        public void Play() => playing = true;
        public void Complete() { if (killed) return; Apply(1); killed = true; onComplete?.Invoke(); }

        internal abstract void Begin();
        internal abstract void Apply(float t);

        /// <summary>Advances by dt; true once finished.</summary>
        internal bool Step(float dt)
        {
            if (killed) return true;
            if (!targetAlive()) { killed = true; return true; }
            if (!playing) return false;
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!started) { started = true; Begin(); }
            float t = duration <= 0 ? 1 : (elapsed - delay) / duration;
            if (loops < 0 || loops > 1)
            {
                if (t >= 1 && (loops < 0 || t < loops)) { Apply(Eval(ease, t % 1)); return false; }
                t = t >= 1 ? 1 : t % 1;
            }
            Apply(Eval(ease, Math.Min(t, 1)));
            if (t < 1) return false;
            killed = true;
            onComplete?.Invoke();
            return true;
        }

        internal static float Eval(Ease e, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (float)Math.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return t < 0.5f ? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2 : ((float)Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1) / 2;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1 + c3 * (float)Math.Pow(t - 1, 3) + c1 * (float)Math.Pow(t - 1, 2);
                case Ease.OutBounce:
                    const float n1 = 7.5625f, d1 = 2.75f;
                    if (t < 1 / d1) return n1 * t * t;
                    if (t < 2 / d1) { t -= 1.5f / d1; return n1 * t * t + 0.75f; }
                    if (t < 2.5 / d1) { t -= 2.25f / d1; return n1 * t * t + 0.9375f; }
                    t -= 2.625f / d1; return n1 * t * t + 0.984375f;
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        /// <summary>A yield instruction that waits until the tween is done.</summary>
        public CustomYieldInstruction WaitForCompletion() => new WaitUntil(() => killed);
    }

    public class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;
        internal Tweener(Action begin, Action<float> apply) { this.begin = begin; this.apply = apply; }
        internal override void Begin() => begin();
        internal override void Apply(float t) => apply(t);
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        readonly List<(float at, TweenCallback cb)> callbacks = new List<(float, TweenCallback)>();
        float end, lastStart;
        internal Sequence() { ease = Ease.Linear; }
        public Sequence Append(Tween t) { DOTween.Detach(t); lastStart = end; items.Add((end, t)); end += t.delay + t.duration; Recalc(); return this; }
        public Sequence Join(Tween t) { DOTween.Detach(t); items.Add((lastStart, t)); end = Math.Max(end, lastStart + t.delay + t.duration); Recalc(); return this; }
        public Sequence Insert(float at, Tween t) { DOTween.Detach(t); items.Add((at, t)); end = Math.Max(end, at + t.delay + t.duration); Recalc(); return this; }
        public Sequence AppendInterval(float i) { end += i; Recalc(); return this; }
        public Sequence AppendCallback(TweenCallback cb) { callbacks.Add((end, cb)); return this; }
        void Recalc() => duration = end;
        float done;
        internal override void Begin() { }
        internal override void Apply(float t)
        {
            float now = t * duration;
            foreach (var (at, tw) in items)
                if (now >= at && !tw.killed) tw.Step(now - at - tw.elapsed);
            foreach (var (at, cb) in callbacks) if (at <= now && at >= done) cb();
            done = now + 1e-5f;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();
        static DOTween()
        {
            Engine.frameHooks.Add(Update);
            Engine.resetHooks.Add(() => running.Clear());
        }
        static void Update()
        {
            foreach (var t in running.ToList())
                if (t.Step(Time.deltaTime)) running.Remove(t);
        }
        internal static T Add<T>(T t) where T : Tween { running.Add(t); return t; }
        internal static void Detach(Tween t) => running.Remove(t);
        public static Sequence Sequence() => Add(new Sequence());
        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in running.Where(t => t.target == target).ToList()) { t.Kill(complete); n++; }
            return n;
        }
        public static void KillAll(bool complete = false) { foreach (var t in running.ToList()) t.Kill(complete); }

        internal static Tweener To<TV>(UnityEngine.Object target, Func<TV> get, Action<TV> set, TV end, float duration, Func<TV, TV, float, TV> lerp)
        {
            TV start = default;
            var tw = new Tweener(() => start = get(), t => set(lerp(start, end, t))) { duration = duration, target = target };
            tw.targetAlive = () => target;
            return Add(tw);
        }
        internal static Vector3 V3(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease e) where T : Tween { t.ease = e; return t; }
        public static T SetDelay<T>(this T t, float d) where T : Tween { t.delay = d; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        /// <summary>
        /// The LoopType is ignored in this stub, so Yoyo and Incremental loops restart like
        /// Restart, unlike DOTween.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType type) where T : Tween { t.loops = loops; return t; }
        /// <summary>
        /// The flag is ignored in this stub: tweens always advance by the scaled Time.deltaTime,
        /// whereas DOTween with true advances by unscaled time.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool independent) where T : Tween => t;
        public static T OnComplete<T>(this T t, TweenCallback cb) where T : Tween { t.onComplete = cb; return t; }
        /// <summary>
        /// Here the id overwrites the target, so DOTween.Kill or DOKill on the tweened component no
        /// longer finds this tween; DOTween matches a tween by either its target or its id.
        /// </summary>
        public static T SetId<T>(this T t, object id) where T : Tween { t.target = id; return t; }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
        public static Tweener DOColor(this Graphic g, Color end, float d) =>
            DOTween.To(g, () => g.color, v => g.color = v, end, d, Color.Lerp);
        public static Tweener DOFade(this Graphic g, float end, float d) =>
            DOTween.To(g, () => g.color.a, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v), end, d, (a, b, t) => a + (b - a) * t);
        public static Tweener DOColor(this Material m, Color end, float d) =>
            DOTween.To(m, () => m.color, v => m.color = v, end, d, Color.Lerp);
        public static Tweener DOColor(this Light l, Color end, float d) =>
            DOTween.To(l, () => l.color, v => l.color = v, end, d, Color.Lerp);
        public static Tweener DOIntensity(this Light l, float end, float d) =>
            DOTween.To(l, () => l.intensity, v => l.intensity = v, end, d, (a, b, t) => a + (b - a) * t);
        public static Tweener DOFade(this AudioSource a, float end, float d) =>
            DOTween.To(a, () => a.volume, v => a.volume = v, end, d, (x, y, t) => x + (y - x) * t);
        public static Tweener DOFieldOfView(this Camera c, float end, float d) =>
            DOTween.To(c, () => c.fieldOfView, v => c.fieldOfView = v, end, d, (x, y, t) => x + (y - x) * t);
        /// <summary>
        /// In this stub snapping is ignored by this and every other move shortcut, unlike DOTween,
        /// which rounds the values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform r, Vector2 end, float d, bool snapping = false) =>
            DOTween.To(r, () => r.anchoredPosition, v => r.anchoredPosition = v, end, d, (a, b, t) => a + (b - a) * t);
        public static Tweener DOMove(this Transform tr, Vector3 end, float d, bool snapping = false) =>
            DOTween.To(tr, () => tr.position, v => tr.position = v, end, d, DOTween.V3);
        public static Tweener DOLocalMove(this Transform tr, Vector3 end, float d, bool snapping = false) =>
            DOTween.To(tr, () => tr.localPosition, v => tr.localPosition = v, end, d, DOTween.V3);
        public static Tweener DOMoveY(this Transform tr, float end, float d, bool snapping = false) =>
            DOTween.To(tr, () => tr.position.y, v => tr.position = new Vector3(tr.position.x, v, tr.position.z), end, d, (a, b, t) => a + (b - a) * t);
        public static Tweener DOLocalMoveY(this Transform tr, float end, float d, bool snapping = false) =>
            DOTween.To(tr, () => tr.localPosition.y, v => tr.localPosition = new Vector3(tr.localPosition.x, v, tr.localPosition.z), end, d, (a, b, t) => a + (b - a) * t);
        public static Tweener DOLocalMoveZ(this Transform tr, float end, float d, bool snapping = false) =>
            DOTween.To(tr, () => tr.localPosition.z, v => tr.localPosition = new Vector3(tr.localPosition.x, tr.localPosition.y, v), end, d, (a, b, t) => a + (b - a) * t);
        public static Tweener DOLocalMoveX(this Transform tr, float end, float d, bool snapping = false) =>
            DOTween.To(tr, () => tr.localPosition.x, v => tr.localPosition = new Vector3(v, tr.localPosition.y, tr.localPosition.z), end, d, (a, b, t) => a + (b - a) * t);
        public static Tweener DOScale(this Transform tr, Vector3 end, float d) =>
            DOTween.To(tr, () => tr.localScale, v => tr.localScale = v, end, d, DOTween.V3);
        public static Tweener DOScale(this Transform tr, float end, float d) => tr.DOScale(Vector3.one * end, d);
        /// <summary>
        /// The mode is ignored in this stub: every rotation takes the shortest way, as DOTween's
        /// Fast does, so FastBeyond360 never turns past 180 degrees and the Add modes never add to
        /// the current rotation.
        /// </summary>
        public static Tweener DORotate(this Transform tr, Vector3 end, float d, RotateMode mode = RotateMode.Fast) =>
            DOTween.To(tr, () => tr.rotation, v => tr.rotation = v, Quaternion.Euler(end), d, Quaternion.SlerpUnclamped);
        public static Tweener DOLocalRotate(this Transform tr, Vector3 end, float d, RotateMode mode = RotateMode.Fast) =>
            DOTween.To(tr, () => tr.localRotation, v => tr.localRotation = v, Quaternion.Euler(end), d, Quaternion.SlerpUnclamped);
    }
}
