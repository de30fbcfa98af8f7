// Stand-in for the DOTween plug-in: tweens and sequences that really run over the engine's time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Lacks the Expo, Circ, Elastic, Bounce and Flash eases of DOTween's Ease, so code that uses
    /// them will not compile against this stub.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InBack, OutBack, InOutBack }
    public enum LoopType { Restart, Yoyo, Incremental }

    namespace Core { public delegate T DOGetter<out T>(); public delegate void DOSetter<in T>(T pNewValue); }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool ignoreTimeScale, killed, started;
        internal TweenCallback onComplete;
        public object target;

        /// <summary>Applies the tween at local time t (0..duration) of the current loop, forwards or backwards.</summary>
        internal abstract void Apply(float t, bool backwards);
        internal virtual void Begin() { }

        /// <summary>Advances by dt; returns true while it still runs.</summary>
        internal bool Tick(float dt)
        {
            if (killed) return false;
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            while (true)
            {
                bool back = loopType == LoopType.Yoyo && loopsDone % 2 == 1;
                if (elapsed < duration)
                {
                    Apply(elapsed, back);
                    return true;
                }
                Apply(duration, back);
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops)
                {
                    killed = true;
                    onComplete?.Invoke();
                    return false;
                }
                elapsed -= duration;
                // Incremental loops are not handled here, so they replay the first loop's span
                // without re-reading the start value, while in DOTween each Incremental loop adds
                // the change again from where the last one ended.
                if (loopType == LoopType.Restart) Begin();
                if (duration <= 0) return true;
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - Mathf.Pow(-2 * t + 2, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - Mathf.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 3) / 2;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1 - Mathf.Pow(1 - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 4) / 2;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: return 1 - Mathf.Pow(1 - t, 5);
                case Ease.InOutQuint: return t < 0.5f ? 16 * t * t * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 5) / 2;
                case Ease.InBack: return (s + 1) * t * t * t - s * t * t;
                case Ease.OutBack: return 1 + (s + 1) * Mathf.Pow(t - 1, 3) + s * Mathf.Pow(t - 1, 2);
                case Ease.InOutBack: return t < 0.5f ? Mathf.Pow(2 * t, 2) * ((s2 + 1) * 2 * t - s2) / 2 : (Mathf.Pow(2 * t - 2, 2) * ((s2 + 1) * (t * 2 - 2) + s2) + 2) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Action<float> apply;
        readonly Action begin;
        internal Tweener(float duration, Action begin, Action<float> apply) { this.duration = duration; this.begin = begin; this.apply = apply; }
        internal override void Begin() => begin?.Invoke();
        internal override void Apply(float t, bool backwards)
        {
            float p = duration <= 0 ? 1 : Mathf.Clamp01(t / duration);
            if (backwards) p = 1 - p;
            apply(Evaluate(ease, p));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        readonly List<(float at, TweenCallback cb)> callbacks = new List<(float, TweenCallback)>();
        float lastT = -1;
        internal Sequence() { ease = Ease.Linear; }
        float End => duration;
        Tween Adopt(Tween t) { DOTween.Remove(t); return t; }
        public Sequence Append(Tween t) { float at = End; items.Add((at, Adopt(t))); duration = Math.Max(duration, at + t.duration * Math.Max(1, t.loops)); return this; }
        public Sequence Insert(float at, Tween t) { items.Add((at, Adopt(t))); duration = Math.Max(duration, at + t.duration * Math.Max(1, t.loops)); return this; }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback cb) { callbacks.Add((End, cb)); return this; }
        internal override void Begin() { lastT = -1; foreach (var i in items) { i.tween.elapsed = 0; i.tween.loopsDone = 0; i.tween.started = false; i.tween.killed = false; } }
        /// <summary>
        /// Ease and backwards are both ignored, so SetEase has no effect on a sequence and a Yoyo
        /// sequence replays forwards, whereas DOTween eases a sequence's timeline and plays Yoyo
        /// loops in reverse.
        /// </summary>
        internal override void Apply(float t, bool backwards)
        {
            foreach (var i in items)
            {
                float local = t - i.at;
                if (local < 0 || i.tween.killed) continue;
                i.tween.Tick(local - i.tween.elapsed);
            }
            foreach (var c in callbacks) if (c.at > lastT && c.at <= t) c.cb?.Invoke();
            lastT = t;
        }
    }

    public static partial class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();
        static DOTween()
        {
            EngineLoop.OnUpdate += Update;
            EngineLoop.OnReset += () => running.Clear();
        }
        static void Update()
        {
            foreach (Tween t in running.ToArray())
                if (!t.Tick(t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)) running.Remove(t);
        }
        internal static T Add<T>(T t) where T : Tween { running.Add(t); return t; }
        internal static void Remove(Tween t) => running.Remove(t);

        public static Sequence Sequence() => Add(new Sequence());
        public static Tweener To(Core.DOGetter<float> getter, Core.DOSetter<float> setter, float endValue, float duration)
        { float from = 0; return Add(new Tweener(duration, () => from = getter(), p => setter(from + (endValue - from) * p))); }
        public static Tweener To(Core.DOGetter<Vector3> getter, Core.DOSetter<Vector3> setter, Vector3 endValue, float duration)
        { Vector3 from = Vector3.zero; return Add(new Tweener(duration, () => from = getter(), p => setter(Vector3.LerpUnclamped(from, endValue, p)))); }
        public static Tweener To(Core.DOGetter<Vector2> getter, Core.DOSetter<Vector2> setter, Vector2 endValue, float duration)
        { Vector2 from = Vector2.zero; return Add(new Tweener(duration, () => from = getter(), p => setter(from + (endValue - from) * p))); }
        public static Tweener To(Core.DOGetter<Color> getter, Core.DOSetter<Color> setter, Color endValue, float duration)
        { Color from = Color.clear; return Add(new Tweener(duration, () => from = getter(), p => setter(new Color(from.r + (endValue.r - from.r) * p, from.g + (endValue.g - from.g) * p, from.b + (endValue.b - from.b) * p, from.a + (endValue.a - from.a) * p)))); }

    }

    public static partial class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.ignoreTimeScale = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static partial class TweenExtensions
    {
        /// <summary>
        /// Returns the tween unchanged, since nothing here can pause a tween, while DOTween's Play
        /// resumes a paused one.
        /// </summary>
        public static T Play<T>(this T t) where T : Tween => t;
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) { t.Complete(); return; }
            t.killed = true;
            DOTween.Remove(t);
        }
        public static void Complete(this Tween t)
        {
            if (t == null || t.killed) return;
            if (!t.started) { t.started = true; t.Begin(); }
            int left = t.loops < 0 ? 1 : t.loops - t.loopsDone;
            t.Tick(t.duration * Math.Max(1, left) - t.elapsed + 1e-4f);
            if (!t.killed) { t.killed = true; t.onComplete?.Invoke(); }
            DOTween.Remove(t);
        }
    }

    public static partial class ShortcutExtensions
    {
        static Tweener On(Tweener t, object target) { t.target = target; return t; }
        /// <summary>
        /// snapping is ignored here and in DOMoveY and DOLocalMoveY, while DOTween rounds the
        /// tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration, bool snapping = false)
            => On(DOTween.To(() => tr.position, x => tr.position = x, endValue, duration), tr);
        public static Tweener DOMoveY(this Transform tr, float endValue, float duration, bool snapping = false)
            => On(DOTween.To(() => tr.position.y, y => tr.position = new Vector3(tr.position.x, y, tr.position.z), endValue, duration), tr);
        public static Tweener DOLocalMoveY(this Transform tr, float endValue, float duration, bool snapping = false)
            => On(DOTween.To(() => tr.localPosition.y, y => tr.localPosition = new Vector3(tr.localPosition.x, y, tr.localPosition.z), endValue, duration), tr);
        public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration)
            => On(DOTween.To(() => tr.localScale, x => tr.localScale = x, endValue, duration), tr);
        public static Tweener DOScale(this Transform tr, float endValue, float duration) => tr.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>Shakes around the start position with a strength that fades out, then returns to it.</summary>
        public static Tweener DOShakePosition(this Transform tr, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // randomness and snapping are ignored: the offset follows one fixed sine along set
            // axes, while DOTween shakes in random directions spread by up to randomness degrees.
            Vector3 start = Vector3.zero;
            var t = new Tweener(duration, () => start = tr.localPosition, p =>
            {
                if (p >= 1) { tr.localPosition = start; return; }
                float k = fadeOut ? 1 - p : 1;
                float w = Mathf.Sin(p * vibrato * Mathf.PI * 2);
                tr.localPosition = start + Vector3.Scale(strength, new Vector3(w, -w, w * 0.5f)) * k;
            }) { ease = Ease.Linear };
            return On(DOTween.Add(t), tr);
        }
        public static Tweener DOShakePosition(this Camera cam, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => cam.transform.DOShakePosition(duration, strength, vibrato, randomness, false, fadeOut);
    }
}
