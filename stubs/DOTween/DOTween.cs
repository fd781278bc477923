// Stand-in for the DOTween tween library (DG.Tweening), written from the calls that the game makes: position
// tweens on transforms with an ease and a completion callback, advanced by the engine's frames.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InSine
    }

    public abstract class Tween
    {
        private static readonly List<Tween> Running = new List<Tween>();

        internal Component target;
        internal float duration;
        internal float elapsed;
        internal bool paused;
        /// <summary>
        /// Starts as Linear here, because an enum field defaults to its first value; DOTween's own
        /// default ease is OutQuad.
        /// </summary>
        internal Ease ease;
        internal TweenCallback onComplete;
        private readonly System.Action<float> _apply;

        static Tween()
        {
            EngineHost.Frame += () => Running.ToList().ForEach(t => t.Advance(EngineHost.FrameTime));
        }

        protected Tween(Component target, float duration, System.Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            _apply = apply;
            Running.Add(this);
        }

        internal static List<Tween> Of(Component target) => Running.Where(t => t.target == target).ToList();

        internal void Kill() => Running.Remove(this);

        private void Advance(float deltaTime)
        {
            if (target == null)
            {
                Kill();
                return;
            }

            if (paused)
            {
                return;
            }

            elapsed += deltaTime;
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            _apply(ease == Ease.InSine ? 1 - Mathf.Cos(t * Mathf.PI / 2) : t);
            if (t >= 1)
            {
                Kill();
                onComplete?.Invoke();
            }
        }
    }

    public sealed class Tweener : Tween
    {
        internal Tweener(Component target, float duration, System.Action<float> apply) : base(target, duration, apply)
        {
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            // The start position is read when the tween is created, whereas DOTween reads it when
            // the tween starts playing.
            Vector3 start = target.position;
            return new Tweener(target, duration, t => target.position = Vector3.Lerp(start, endValue, t));
        }

        /// <summary>
        /// Takes no complete flag, unlike DOTween's DOKill, so killed tweens never jump to their
        /// end.
        /// </summary>
        public static int DOKill(this Component target) => Each(target, t => t.Kill());

        public static int DOPause(this Component target) => Each(target, t => t.paused = true);

        public static int DOPlay(this Component target) => Each(target, t => t.paused = false);

        private static int Each(Component target, System.Action<Tween> act)
        {
            List<Tween> tweens = Tween.Of(target);
            tweens.ForEach(act);
            return tweens.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
