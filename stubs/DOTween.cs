// Stand-in for DOTween: a small replacement that runs tweens in game time, stepped each frame by
// a component of its own. Eases are linear, but for Flash, which pulses out and back: with an
// even count it ends at its start value.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutBack,
        InOutBack,
        OutFlash
    }

    public class Tween
    {
        private Action onStart;
        private Action onComplete;

        internal object target;
        internal bool started;
        internal bool isDone;

        public Tween OnStart(Action action)
        {
            onStart = action;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        internal virtual void Begin()
        {
            started = true;
            onStart?.Invoke();
        }

        internal virtual void Step(float deltaTime)
        {
        }

        internal virtual void Complete() => Finish();

        internal void Finish()
        {
            isDone = true;
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<float> getter;
        private readonly Action<float> setter;
        private readonly float endValue;
        private readonly float duration;
        private float startValue, change, delay, elapsed, flashCount;
        private bool relative, flash;

        internal Tweener(object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        public Tweener SetEase(Ease ease, float overshoot = 1, float period = 0)
        {
            flash = ease == Ease.OutFlash;
            flashCount = overshoot;
            return this;
        }

        public Tweener SetRelative()
        {
            relative = true;
            return this;
        }

        public Tweener SetDelay(float seconds)
        {
            delay = seconds;
            return this;
        }

        internal override void Begin()
        {
            startValue = getter();
            change = relative ? endValue : endValue - startValue;
            base.Begin();
        }

        internal override void Step(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return;
            }
            if (!started)
            {
                Begin();
            }
            float progress = duration > 0 ? Math.Min(1, (elapsed - delay) / duration) : 1;
            Apply(progress);
            if (progress >= 1)
            {
                Finish();
            }
        }

        internal override void Complete()
        {
            if (!started)
            {
                Begin();
            }
            Apply(1);
            Finish();
        }

        private void Apply(float progress)
        {
            float eased = flash ? (float)Math.Pow(Math.Sin(Math.PI * flashCount * progress / 2), 2) : progress;
            setter(startValue + change * eased);
        }
    }

    public class Sequence : Tween
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        public Sequence Append(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            tweens.Add(tween);
            return this;
        }

        internal override void Step(float deltaTime)
        {
            if (!started)
            {
                Begin();
            }
            tweens.Find(t => !t.isDone)?.Step(deltaTime);
            if (tweens.TrueForAll(t => t.isDone))
            {
                Finish();
            }
        }
    }

    public static class DOTween
    {
        private static DOTweenComponent runner;

        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() => Play(new Sequence());

        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration)
            => Play(new Tweener(null, () => startValue, setter, endValue, duration));

        internal static T Play<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        internal static IEnumerable<Tween> All() => tweens.SelectMany(t => t is Sequence s ? s.tweens.Prepend(t) : new[] { t });
    }

    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            foreach (var tween in DOTween.tweens.ToList())
            {
                if (!tween.isDone)
                {
                    tween.Step(Time.deltaTime);
                }
            }
            DOTween.tweens.RemoveAll(t => t.isDone);
        }

        private void OnDestroy() => DOTween.tweens.Clear();
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform transform, float endValue, float duration)
            => DOTween.Play(new Tweener(transform, () => transform.localPosition.x, x => transform.localPosition.x = x, endValue, duration));

        public static Tweener DOLocalMoveZ(this Transform transform, float endValue, float duration)
            => DOTween.Play(new Tweener(transform, () => transform.localPosition.z, z => transform.localPosition.z = z, endValue, duration));

        public static Tweener DOScale(this Transform transform, float endValue, float duration)
            => DOTween.Play(new Tweener(transform, () => transform.localScale.x, s => transform.localScale = new Vector3(s, s, s), endValue, duration));

        /// <summary>
        /// Stops the tweens on this transform, those in sequences too; with complete, each first
        /// jumps to its end and calls its OnComplete.
        /// </summary>
        public static void DOKill(this Transform transform, bool complete = false)
        {
            var running = DOTween.All().Where(t => ReferenceEquals(t.target, transform) && !t.isDone).ToList();
            foreach (var tween in running)
            {
                if (complete)
                {
                    tween.Complete();
                }
                else
                {
                    tween.isDone = true;
                }
            }
        }
    }
}
