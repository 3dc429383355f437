/*
 * Stand-in for DOTween (DG.Tweening), the tween plug-in: tweens advance by Time.deltaTime each frame
 * through one updater behaviour, with the eases, loops, sequences and shortcuts the scripts call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, OutQuad, OutElastic }
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal Action start;
        internal Action<float> apply;
        internal bool started, done;

        internal virtual void Goto(float t)
        {
            elapsed = t;
            if (!started) { started = true; start?.Invoke(); }
            bool end = loops >= 0 && t >= duration * loops;
            int loop = end ? loops - 1 : duration > 0 ? (int)(t / duration) : 0;
            float f = end || duration <= 0 ? 1 : (t - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1 - f;
            apply?.Invoke(Eased(f));
            if (end) { done = true; onComplete?.Invoke(); }
        }

        float Eased(float f)
        {
            switch (ease)
            {
                case Ease.OutQuad: return 1 - (1 - f) * (1 - f);
                case Ease.OutElastic: return f <= 0 || f >= 1 ? f : (float)(Math.Pow(2, -10 * f) * Math.Sin((f * 10 - 0.75) * 2 * Math.PI / 3) + 1);
                default: return f;
            }
        }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        float lastStart;

        public Sequence Append(Tween t)
        {
            lastStart = duration;
            return Join(t);
        }

        public Sequence Join(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add(new KeyValuePair<float, Tween>(lastStart, t));
            duration = Math.Max(duration, lastStart + t.duration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            lastStart = duration;
            duration += interval;
            return this;
        }

        internal override void Goto(float t)
        {
            foreach (var item in items)
                if (t >= item.Key && !item.Value.done) item.Value.Goto(t - item.Key);
            base.Goto(t);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static GameObject updater;

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T tween) where T : Tween
        {
            if (updater == null)
            {
                updater = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(updater);
                updater.AddComponent<DOTweenUpdater>();
            }
            tweens.Add(tween);
            return tween;
        }

        // A tween whose target is destroyed stops.
        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!(t.target is null) && t.target == null) { tweens.Remove(t); continue; }
                t.Goto(t.elapsed + dt);
                if (t.done) tweens.Remove(t);
            }
        }
    }

    class DOTweenUpdater : MonoBehaviour
    {
        void Update() => DOTween.Step(Time.deltaTime);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(UnityEngine.Object target, float duration, Action start, Action<float> apply) =>
            DOTween.Add(new Tweener { target = target, duration = duration, start = start, apply = apply });

        static Vector3 Lerp(Vector3 a, Vector3 b, float p) => a + (b - a) * p;

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            float from = 0;
            return To(t, duration, () => from = t.localPosition.x, p => t.localPosition = new Vector3(from + (endValue - from) * p, t.localPosition.y, t.localPosition.z));
        }

        /// <summary>
        /// The snapping argument is ignored here and values stay fractional, whereas DOTween rounds
        /// them to whole numbers when it is true.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            float from = 0;
            return To(t, duration, () => from = t.localPosition.y, p => t.localPosition = new Vector3(t.localPosition.x, from + (endValue - from) * p, t.localPosition.z));
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return To(t, duration, () => from = t.localPosition, p => t.localPosition = Lerp(from, endValue, p));
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return To(t, duration, () => from = t.position, p => t.position = Lerp(from, endValue, p));
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return To(t, duration, () => from = t.localScale, p => t.localScale = Lerp(from, endValue, p));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>
        /// This returns a single Tweener that adds sine-shaped hops on y. DOTween's DOLocalJump
        /// returns a Sequence.
        /// </summary>
        public static Tweener DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 from = default;
            return To(t, duration, () => from = t.localPosition,
                p => t.localPosition = Lerp(from, endValue, p) + new Vector3(0, jumpPower * (float)Math.Abs(Math.Sin(Math.PI * numJumps * p)), 0));
        }

        // Moves by the change of the offset each step, so it adds to other tweens on the object.
        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration)
        {
            Vector3 moved = Vector3.zero;
            return To(t, duration, null, p => { var now = byValue * p; t.localPosition = t.localPosition + now - moved; moved = now; });
        }

        public static Tweener DOFade(this Image image, float endValue, float duration)
        {
            float from = 0;
            return To(image, duration, () => from = image.color.a, p => { var c = image.color; c.a = from + (endValue - from) * p; image.color = c; });
        }

        public static Tweener DOColor(this Text text, Color endValue, float duration)
        {
            Color from = default;
            return To(text, duration, () => from = text.color,
                p => text.color = new Color(from.r + (endValue.r - from.r) * p, from.g + (endValue.g - from.g) * p, from.b + (endValue.b - from.b) * p, from.a + (endValue.a - from.a) * p));
        }
    }
}
