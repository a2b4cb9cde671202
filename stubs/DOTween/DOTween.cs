// Replacement for DOTween (DG.Tweening): tweens that really move values over scaled time, with
// the eases, delays and loops asked for, advanced every frame by one hidden MonoBehaviour that
// the library makes on first use. Only the members the project calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InSine,
        InOutSine,
        OutCubic,
        OutElastic,
        InOutBack,
        InOutCirc
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal int loops = 1;
        internal bool killed;
        internal Func<Action<float>> setup;

        private Action<float> apply;
        private LoopType loopType;
        /// <summary>
        /// Tweens without SetEase run linearly in this stub, while DOTween's default ease is
        /// OutQuad.
        /// </summary>
        private Ease ease;
        private float period;

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween SetEase(Ease ease, float amplitude, float period)
        {
            // amplitude is ignored in this stub, while DOTween applies it to Elastic eases.
            this.period = period;
            return SetEase(ease);
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public void Kill()
        {
            killed = true;
        }

        // Goes to the given time since the tween was made; true once all its loops are done.
        // The start values are taken when the delay is over, as DOTween takes them.
        internal bool Goto(float time)
        {
            float playTime = time - delay;
            if (playTime < 0) return false;
            apply ??= setup();
            bool done = loops >= 0 && playTime >= duration * loops;
            int loop = done ? loops - 1 : (int)(playTime / duration);
            float fraction = done || duration <= 0 ? 1 : playTime % duration / duration;
            apply(Evaluate(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - fraction : fraction));
            return done;
        }

        private float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.InSine:
                    return 1 - MathF.Cos(t * MathF.PI / 2);
                case Ease.InOutSine:
                    return (1 - MathF.Cos(t * MathF.PI)) / 2;
                case Ease.OutCubic:
                    return 1 - MathF.Pow(1 - t, 3);
                case Ease.OutElastic:
                    float elasticPeriod = period > 0 ? period : 0.3f;
                    return t <= 0 || t >= 1 ? t : MathF.Pow(2, -10 * t) * MathF.Sin((t - elasticPeriod / 4) * 2 * MathF.PI / elasticPeriod) + 1;
                case Ease.InOutBack:
                    float overshoot = 1.70158f * 1.525f;
                    float s = 2 * t < 1 ? 2 * t : 2 * t - 2;
                    return (s * s * ((overshoot + 1) * s + (t < 0.5f ? -overshoot : overshoot)) + (t < 0.5f ? 0 : 2)) / 2;
                case Ease.InOutCirc:
                    return t < 0.5f ? (1 - MathF.Sqrt(1 - 4 * t * t)) / 2 : (1 + MathF.Sqrt(1 - (2 * t - 2) * (2 * t - 2))) / 2;
                default:
                    return t;
            }
        }
    }

    public class Sequence : Tween
    {
        private readonly List<(float start, Tween tween)> items = new List<(float, Tween)>();

        internal Sequence()
        {
            setup = () => fraction => items.ForEach(item => item.tween.Goto(fraction * duration - item.start));
        }

        public Sequence Append(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            items.Add((duration, tween));
            duration += tween.delay + tween.duration * tween.loops;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        private static GameObject runner;

        public static Sequence Sequence() => Add(new Sequence());

        public static bool IsTweening(object target, bool alsoCheckIfIsPlaying = false)
        {
            // alsoCheckIfIsPlaying is ignored in this stub; nothing here can pause a tween, so any
            // unkilled tween on the target counts.
            return tweens.Exists(t => t.target == target && !t.killed);
        }

        internal static Tween To<T>(object target, float duration, Func<T> getter, Func<T, float, T> value, Action<T> setter)
        {
            return Add(new Tween
            {
                target = target,
                duration = duration,
                setup = () =>
                {
                    T from = getter();
                    return t => setter(value(from, t));
                }
            });
        }

        internal static void Kill(object target)
        {
            tweens.FindAll(t => t.target == target).ForEach(t => t.Kill());
        }

        // The runner belongs to the scene: a new scene gets a new runner and no old tweens.
        private static T Add<T>(T tween) where T : Tween
        {
            if (runner == null || runner.destroyed)
            {
                tweens.Clear();
                runner = new GameObject("[DOTween]");
                runner.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        private class DOTweenComponent : MonoBehaviour
        {
            private void Update()
            {
                foreach (Tween tween in tweens.ToArray())
                {
                    if (tween.killed || tween.Goto(tween.elapsed += Time.deltaTime)) tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, duration, () => target.localPosition, (from, t) => Vector3.LerpUnclamped(from, endValue, t), v => target.localPosition = v);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () => target.localPosition.y, (from, t) => Mathf.LerpUnclamped(from, endValue, t), y => target.localPosition.y = y);
        }

        public static Tween DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () => target.position.x, (from, t) => Mathf.LerpUnclamped(from, endValue, t), x => target.position = new Vector3(x, target.position.y, target.position.z));
        }

        // Fast takes the shorter way round; FastBeyond360 turns all the way to the end angle.
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // Only endValue.z is used in this stub, unlike DOTween, which rotates about all three
            // axes.
            return DOTween.To(target, duration, () => target.localRotation.eulerAngles.z, (from, t) =>
            {
                float change = endValue.z - from;
                return from + (mode == RotateMode.Fast ? (change % 360 + 540) % 360 - 180 : change) * t;
            }, z => target.localRotation = Quaternion.Euler(0, 0, z));
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () => target.localScale, (from, t) => Vector3.LerpUnclamped(from, Vector3.one * endValue, t), v => target.localScale = v);
        }

        // Shakes about the start position, along a direction picked at random, dying out.
        public static Tween DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            // randomness is ignored in this stub and the whole shake keeps one direction, while
            // DOTween turns the direction with each shake by up to randomness degrees.
            Vector3 direction = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360f)) * Vector3.right;
            return DOTween.To(target, duration, () => target.localPosition, (from, t) => from + direction * strength * (1 - t) * MathF.Sin(t * vibrato * 2 * MathF.PI), v => target.localPosition = v);
        }

        // Moves toward the punch and springs back to the start, dying out.
        public static Tween DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            // elasticity is ignored in this stub, while DOTween uses it to set how far the
            // backswing passes the start.
            return DOTween.To(target, duration, () => target.localPosition, (from, t) => from + punch * (1 - t) * MathF.Sin(t * vibrato * MathF.PI), v => target.localPosition = v);
        }

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.To(target, duration, () => (Vector3)target.anchoredPosition, (from, t) => Vector3.LerpUnclamped(from, endValue, t), v => target.anchoredPosition = v);
        }

        public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.To(target, duration, () => target.color, (from, t) => Color.LerpUnclamped(from, endValue, t), c => target.color = c);
        }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () => target.color.a, (from, t) => Mathf.LerpUnclamped(from, endValue, t), a => target.color.a = a);
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.To(target, duration, () => target.color, (from, t) => Color.LerpUnclamped(from, endValue, t), c => target.color = c);
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () => target.color.a, (from, t) => Mathf.LerpUnclamped(from, endValue, t), a => target.color.a = a);
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () => target.alpha, (from, t) => Mathf.LerpUnclamped(from, endValue, t), a => target.alpha = a);
        }

        public static Tween DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () => target.fillAmount, (from, t) => Mathf.LerpUnclamped(from, endValue, t), f => target.fillAmount = f);
        }

        public static void DOKill(this Component target)
        {
            DOTween.Kill(target);
        }
    }
}
