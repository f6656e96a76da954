// Stand-in for DOTween (DG.Tweening): a small working replacement. Tweens advance with the
// frames, take their start value when they start, and run OnComplete once at the end; a
// zero-length tween applies at once; a sequence plays its parts one after another; Kill does
// nothing on null; a tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public enum Ease { OutQuad, Linear, OutBack, InBack }

    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal TweenCallback onComplete;
        internal Ease ease;
        internal bool killed;

        /// <summary>Moves on by dt; returns the time left over once done, or a negative number.</summary>
        internal abstract float Advance(float dt);

        protected float Finish(float left)
        {
            killed = true;
            onComplete?.Invoke();
            return left;
        }
    }

    public class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;
        readonly UnityEngine.Object target;
        internal readonly float duration;
        float elapsed;
        bool started;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override float Advance(float dt)
        {
            if (!ReferenceEquals(target, null) && !target)
            {
                killed = true;
                return -1;
            }
            if (!started)
            {
                started = true;
                begin();
            }
            elapsed += dt;
            float t = duration <= 0 ? 1 : Mathf.Min(elapsed / duration, 1);
            apply(Eased(t));
            return elapsed >= duration ? Finish(elapsed - duration) : -1;
        }

        float Eased(float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: return 1 + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Sequence : Tween
    {
        readonly Queue<Tween> parts = new Queue<Tween>();

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            t.killed = false;
            parts.Enqueue(t);
            return this;
        }

        public Sequence AppendInterval(float interval) => Append(new Tweener(null, interval, () => { }, e => { }));

        internal override float Advance(float dt)
        {
            while (parts.Count > 0)
            {
                dt = parts.Peek().Advance(dt);
                if (dt < 0)
                {
                    killed = parts.Peek().killed;
                    return -1;
                }
                parts.Dequeue();
            }
            return Finish(dt);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => Add(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0;
            return Add(new Tweener(null, duration, () => start = getter(), e => setter(start + (endValue - start) * e)));
        }

        internal static Tweener Make<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            return Add(new Tweener(target, duration, () => start = get(), e => set(lerp(start, end, e))));
        }

        static T Add<T>(T tween) where T : Tween
        {
            active.Add(tween);
            if (tween is Tweener tweener && tweener.duration <= 0 && tween.Advance(0) >= 0)
            {
                active.Remove(tween);
            }
            return tween;
        }

        internal static void Step(float dt)
        {
            foreach (var tween in active.ToList())
            {
                if (!tween.killed)
                {
                    tween.Advance(dt);
                }
            }
            active.RemoveAll(t => t.killed);
        }

        internal static void Clear() => active.Clear();
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t)
        {
            if (t != null)
            {
                t.killed = true;
            }
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t) => a + (b - a) * t;
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => Vector3.LerpUnclamped(a, b, t);

        public static Tweener DOScale(this Transform t, Vector3 end, float d) => DOTween.Make(t, () => t.localScale, v => t.localScale = v, end, d, Lerp);
        public static Tweener DOScale(this Transform t, float end, float d) => t.DOScale(Vector3.one * end, d);
        public static Tweener DOScaleX(this Transform t, float end, float d) => DOTween.Make(t, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), end, d, Lerp);
        public static Tweener DOScaleY(this Transform t, float end, float d) => DOTween.Make(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), end, d, Lerp);
        public static Tweener DOMove(this Transform t, Vector3 end, float d) => DOTween.Make(t, () => t.position, v => t.position = v, end, d, Lerp);
        public static Tweener DOMoveY(this Transform t, float end, float d) => DOTween.Make(t, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), end, d, Lerp);
        public static Tweener DOLocalMoveX(this Transform t, float end, float d) => DOTween.Make(t, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), end, d, Lerp);
        public static Tweener DOLocalMoveY(this Transform t, float end, float d) => DOTween.Make(t, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), end, d, Lerp);
        public static Tweener DORotate(this Transform t, Vector3 end, float d, RotateMode mode) => DOTween.Make(t, () => t.rotation, v => t.rotation = v, Quaternion.Euler(end), d, Quaternion.Nlerp);
        public static Tweener DOAnchorPosY(this RectTransform t, float end, float d) => DOTween.Make(t, () => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), end, d, Lerp);
        public static Tweener DOFade(this SpriteRenderer r, float end, float d) => DOTween.Make(r, () => r.color.a, v => r.color = new Color(r.color.r, r.color.g, r.color.b, v), end, d, Lerp);
        public static Tweener DOFade(this Graphic g, float end, float d) => DOTween.Make(g, () => g.color.a, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v), end, d, Lerp);
        public static Tweener DOFillAmount(this Image i, float end, float d) => DOTween.Make(i, () => i.fillAmount, v => i.fillAmount = v, end, d, Lerp);
        public static Tweener DOFade(this AudioSource s, float end, float d) => DOTween.Make(s, () => s.volume, v => s.volume = v, end, d, Lerp);
        public static Tweener DOIntensity(this Light l, float end, float d) => DOTween.Make(l, () => l.intensity, v => l.intensity = v, end, d, Lerp);
    }
}
