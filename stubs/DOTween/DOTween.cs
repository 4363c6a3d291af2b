// Stand-in for DOTween (DG.Tweening, a Unity asset-store tween engine): DOMove, DOScale and DOFade tween over the
// engine stand-in's frame loop, with SetEase, SetDelay and OnComplete. A tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InOutSine,
        OutQuad,
        OutBack,
    }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        static bool ticking;

        internal float duration;
        internal float delay;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        bool begun;

        internal Tween(float duration)
        {
            this.duration = duration;
            running.Add(this);
            if (!ticking)
            {
                ticking = true;
                EngineLoop.updated += Tick;
            }
        }

        static void Tick()
        {
            foreach (var tween in running.ToList())
            {
                if (!tween.Step(Time.deltaTime))
                    running.Remove(tween);
            }
        }

        bool Step(float dt)
        {
            if (!TargetAlive)
                return false;
            elapsed += dt;
            if (elapsed < delay)
                return true;
            if (!begun)
            {
                begun = true;
                Begin();
            }
            var t = duration <= 0 ? 1f : Math.Min(1f, (elapsed - delay) / duration);
            Apply(Evaluate(t));
            if (t < 1f)
                return true;
            onComplete?.Invoke();
            return false;
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutSine:
                    return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
                case Ease.OutBack:
                    const float c1 = 1.70158f, c3 = c1 + 1;
                    return 1 + c3 * (float)Math.Pow(t - 1, 3) + c1 * (float)Math.Pow(t - 1, 2);
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }

        internal abstract bool TargetAlive { get; }

        internal abstract void Begin();

        internal abstract void Apply(float t);
    }

    public sealed class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<Action<float>> begin;
        Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin) : base(duration)
        {
            this.target = target;
            this.begin = begin;
        }

        internal override bool TargetAlive => target != null;

        internal override void Begin() => apply = begin();

        internal override void Apply(float t) => apply(t);
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored in this stub, so positions are never rounded. In
        /// DOTween, passing true snaps every tweened value to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () =>
            {
                var from = target.position;
                return t => target.position = Vector3.LerpUnclamped(from, endValue, t);
            });

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                var from = target.localScale;
                return t => target.localScale = Vector3.LerpUnclamped(from, new Vector3(endValue, endValue, endValue), t);
            });
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                var from = target.color.a;
                return t =>
                {
                    var c = target.color;
                    c.a = from + (endValue - from) * t;
                    target.color = c;
                };
            });
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
