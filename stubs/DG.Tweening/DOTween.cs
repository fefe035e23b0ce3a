// Stand-in for the DOTween tween library (not served here): tweens that really run on the
// engine's frame loop, linearly from the start value (captured when the tween is created) to the
// end value over their duration, then call OnComplete. Ease is accepted and stored, not applied.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InOutCirc, OutCirc }

    /// <summary>A running tween: its target, duration, how it applies progress t (0..1) and its callback.</summary>
    public class Tween
    {
        internal object target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;
        internal Action<float> apply;
        internal bool killed;

        internal Tween() { }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tween SetTarget(object target)
        {
            this.target = target;
            return this;
        }
    }

    /// <summary>Only used by the game as a type name.</summary>
    public class Sequence : Tween
    {
        internal Sequence() { }
    }

    public static class DOTween
    {
        // Frames are a float 0.02 s each; 50 of them add up to a hair under 1 s.
        private const float Epsilon = 1e-4f;

        private static readonly List<Tween> s_Running = new List<Tween>();

        /// <summary>Tweens an int from getter() to endValue; the target is what SetTarget gives.</summary>
        public static Tween To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            int start = getter();
            return Start(null, duration, t => setter((int)Math.Round(start + (endValue - start) * (double)t)));
        }

        internal static Tween Start(object target, float duration, Action<float> apply)
        {
            var tween = new Tween { target = target, duration = duration, apply = apply };
            s_Running.Add(tween);
            return tween;
        }

        /// <summary>
        /// Called by the frame loop once a frame: advances every running tween. Finished ones take
        /// their end value and are removed, then their OnComplete runs. A tween whose target object
        /// was destroyed is killed without callback. Tweens started by a callback run from the
        /// next Tick. Exceptions from callbacks are logged and the loop goes on.
        /// </summary>
        internal static void Tick(float deltaTime)
        {
            var finished = new List<Tween>();
            foreach (Tween tween in s_Running.ToArray())
            {
                if (tween.killed) continue;
                if (tween.target is UnityEngine.Object o && o == null)
                {
                    Kill(tween);
                    continue;
                }
                tween.elapsed += deltaTime;
                bool done = tween.elapsed + Epsilon >= tween.duration;
                try
                {
                    tween.apply(done ? 1f : tween.elapsed / tween.duration);
                }
                catch (Exception e)
                {
                    Kill(tween);
                    UnityEngine.Debug.LogException(e);
                    continue;
                }
                if (done)
                {
                    Kill(tween);
                    finished.Add(tween);
                }
            }
            foreach (Tween tween in finished)
            {
                try
                {
                    tween.onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }

        /// <summary>Called by the engine on reset: drops every tween without callbacks.</summary>
        internal static void KillAll()
        {
            foreach (Tween tween in s_Running) tween.killed = true;
            s_Running.Clear();
        }

        private static void Kill(Tween tween)
        {
            tween.killed = true;
            s_Running.Remove(tween);
        }
    }
}
