// Replacement for DOTween (DG.Tweening), which no registry serves: only the tweens the scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack }

    public class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        /// <summary>
        /// Left unset this is Linear, while DOTween's default ease is OutQuad.
        /// </summary>
        internal Ease ease;

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// The destroy argument is ignored here.
        /// </summary>
        public static void Clear(bool destroy = false) => tweens.Clear();

        internal static Tween To(Object target, float duration, Action<float> apply)
        {
            var tween = new Tween { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// Tweens advance only when Step is called, where DOTween updates them itself each frame.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.target)
                {
                    tweens.Remove(t);
                    continue;
                }
                t.elapsed = Math.Min(t.elapsed + dt, t.duration);
                float k = t.elapsed / t.duration, b = k - 1;
                t.apply(t.ease == Ease.OutBack ? 1 + 2.70158f * b * b * b + 1.70158f * b * b : k);
                if (t.elapsed >= t.duration)
                    tweens.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 from, Vector3 to, float k) => from + (to - from) * k;

        public static Tween DOColor(this Image image, Color to, float duration)
        {
            Color from = image.color;
            return DOTween.To(image, duration, k => image.color = new Color(
                from.r + (to.r - from.r) * k, from.g + (to.g - from.g) * k, from.b + (to.b - from.b) * k, from.a + (to.a - from.a) * k));
        }
        public static Tween DOScale(this Transform t, float to, float duration)
        {
            Vector3 from = t.localScale;
            return DOTween.To(t, duration, k => t.localScale = Lerp(from, new Vector3(to, to, to), k));
        }
        public static Tween DOLocalMoveX(this Transform t, float to, float duration)
        {
            float from = t.localPosition.x;
            return DOTween.To(t, duration, k => t.localPosition = new Vector3(from + (to - from) * k, t.localPosition.y, t.localPosition.z));
        }
        public static Tween DOMove(this Transform t, Vector3 to, float duration)
        {
            Vector3 from = t.position;
            return DOTween.To(t, duration, k => t.position = Lerp(from, to, k));
        }
        public static Tween DORotate(this Transform t, Vector3 to, float duration)
        {
            Vector3 from = t.localEulerAngles;
            return DOTween.To(t, duration, k => t.localEulerAngles = Lerp(from, to, k));
        }
        // Jitters within the strength on each axis and ends where it began.
        public static Tween DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            // Vibrato, randomness, snapping and fadeOut are ignored here, and each step takes a
            // fresh random offset.
            Vector3 from = t.position;
            return DOTween.To(t, duration, k => t.position = k < 1 ? from + new Vector3(
                Random.Range(-strength.x, strength.x), Random.Range(-strength.y, strength.y), Random.Range(-strength.z, strength.z)) : from);
        }
    }
}
