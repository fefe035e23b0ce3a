// Stand-in for the DOTween tween library (not served here): the shortcut extension methods the
// game calls on Transform, Text and Camera. Each captures its start value now and runs on the
// frame loop through DOTween (see DOTween.cs); the tween's target is the extended object.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            // The start is read at this call, unlike DOTween, which reads it when the tween first
            // plays, so a position changed before the next frame is lost.
            Vector3 start = target.position;
            // Progress t goes straight into LerpUnclamped, so motion is linear and SetEase has no
            // effect, unlike DOTween, whose tweens follow their ease (OutQuad by default).
            return DOTween.Start(target, duration, t => target.position = Vector3.LerpUnclamped(start, endValue, t));
        }

        public static Tween DOMoveX(this Transform target, float endValue, float duration) =>
            Axis(target, target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);

        public static Tween DOMoveY(this Transform target, float endValue, float duration) =>
            Axis(target, target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return DOTween.Start(target, duration, t => target.localPosition = Vector3.LerpUnclamped(start, endValue, t));
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration) =>
            Axis(target, target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration) =>
            Axis(target, target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTween.Start(target, duration, t => target.localScale = Vector3.LerpUnclamped(start, endValue, t));
        }

        public static Tween DOColor(this Text target, Color endValue, float duration)
        {
            Color start = target.color;
            return DOTween.Start(target, duration, t => target.color = new Color(
                start.r + (endValue.r - start.r) * t,
                start.g + (endValue.g - start.g) * t,
                start.b + (endValue.b - start.b) * t,
                start.a + (endValue.a - start.a) * t));
        }

        /// <summary>Types endValue out over the duration; the full text at the end.</summary>
        public static Tween DOText(this Text target, string endValue, float duration)
        {
            string end = endValue ?? "";
            return DOTween.Start(target, duration, t =>
            {
                int chars = t >= 1f ? end.Length : Math.Min(end.Length, (int)(t * end.Length + 1e-4f));
                target.text = end.Substring(0, chars);
            });
        }

        public static Tween DOOrthoSize(this Camera target, float endValue, float duration) =>
            Axis(target, target.orthographicSize, size => target.orthographicSize = size, endValue, duration);

        /// <summary>Tweens one float from its value now to endValue; only that value changes.</summary>
        private static Tween Axis(object target, float start, Action<float> set, float endValue, float duration) =>
            DOTween.Start(target, duration, t => set(start + (endValue - start) * t));
    }
}
