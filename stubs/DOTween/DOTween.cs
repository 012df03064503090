// Stand-in for the DOTween package (DG.Tweening): tweens advance on the engine's frame loop with
// their ease and timeScale, run OnComplete at the end and stop on Kill or when their target is
// destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these six eases exist here, while DOTween defines many more.
    /// </summary>
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, OutBack }

    public abstract class Tween
    {
        public float timeScale = 1f;
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool killed;
        internal abstract void Apply(float t);
        public bool IsActive() { return !killed; }
        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) { Apply(1f); killed = true; onComplete?.Invoke(); }
            killed = true;
        }
    }

    public class Tweener : Tween
    {
        internal Action<float> apply;
        internal override void Apply(float t) { apply(t); }
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();

        internal static Tweener To(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, apply = apply };
            running.Add(t);
            return t;
        }

        static float Eval(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
                // Unset and OutBack fall through to the OutQuad curve here, so OutBack never
                // overshoots its end value, unlike DOTween, where OutBack passes the target and
                // settles back.
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        /// <summary>Advances every tween by one frame; called by the engine's frame loop.</summary>
        public static void Step(float dt)
        {
            foreach (var t in running.ToList())
            {
                if (t.killed || t.target == null) { t.killed = true; running.Remove(t); continue; }
                t.elapsed += dt * t.timeScale;
                float p = t.duration <= 0 ? 1f : Mathf.Clamp01(t.elapsed / t.duration);
                t.Apply(Eval(t.ease, p));
                if (p >= 1f)
                {
                    t.killed = true;
                    running.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }

        public static int KillAll() { int n = running.Count; foreach (var t in running) t.killed = true; running.Clear(); return n; }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// The flag is ignored in this stub, and every tween moves by the frame's delta times its
        /// timeScale. In DOTween, true makes the tween run on unscaled time, unaffected by
        /// Time.timeScale.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.position;
            return DOTween.To(target, duration, p => target.position = Vector3.LerpUnclamped(from, endValue, p));
        }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.y;
            return DOTween.To(target, duration, p => target.localPosition = new Vector3(target.localPosition.x, from + (endValue - from) * p, target.localPosition.z));
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            return DOTween.To(target, duration, p => target.localScale = Vector3.LerpUnclamped(from, Vector3.one * endValue, p));
        }
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = target.color.a;
            return DOTween.To(target, duration, p => target.color = new Color(target.color.r, target.color.g, target.color.b, from + (endValue - from) * p));
        }
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = target.alpha;
            return DOTween.To(target, duration, p => target.alpha = from + (endValue - from) * p);
        }
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = target.fillAmount;
            return DOTween.To(target, duration, p => target.fillAmount = from + (endValue - from) * p);
        }
        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            float from = target.value;
            return DOTween.To(target, duration, p => target.value = from + (endValue - from) * p);
        }
    }
}
