// Stand-in for the tween library (DG.Tweening) that the menus call: each tween moves its target
// from the current to the end value over real time, ticked every frame by a hidden engine object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo }

    public enum Ease { OutQuad, Linear }

    public enum RotateMode { Fast }

    public class Tweener
    {
        private readonly Action<float> apply;
        private readonly float duration;
        private float elapsed;
        private int loops = 1, loopsDone;
        private LoopType loopType;
        private Ease ease;
        private Action onComplete;

        internal Tweener(float duration, Action<float> apply)
        {
            this.duration = duration;
            this.apply = apply;
            TweenRunner.Add(this);
        }

        /// <summary>-1 loops until killed.</summary>
        public Tweener SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener OnComplete(Action callback) { onComplete = callback; return this; }

        public void Kill(bool complete = false)
        {
            TweenRunner.tweens.Remove(this);
            if (complete) Finish();
        }

        /// <summary>Advances by seconds; true once every loop is done.</summary>
        internal bool Tick(float seconds)
        {
            elapsed += seconds;
            while (elapsed >= duration && (loops < 0 || loopsDone < loops - 1))
            {
                elapsed -= duration;
                loopsDone++;
            }
            if (elapsed >= duration)
            {
                Finish();
                return true;
            }
            Apply(elapsed / duration);
            return false;
        }

        private void Finish()
        {
            Apply(1);
            onComplete?.Invoke();
        }

        private void Apply(float t)
        {
            if (loopType == LoopType.Yoyo && loopsDone % 2 == 1) t = 1 - t;
            apply(ease == Ease.Linear ? t : 1 - (1 - t) * (1 - t));
        }
    }

    /// <summary>The hidden engine object that ticks the tweens every frame.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();
        private static TweenRunner runner;

        internal static void Add(Tweener t)
        {
            if (runner == null) runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            tweens.Add(t);
        }

        void Update()
        {
            foreach (Tweener t in tweens.ToArray())
            {
                if (tweens.Contains(t) && t.Tick(Time.deltaTime)) tweens.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here, unlike DOTween, which rounds the tweened values
        /// to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.position;
            return new Tweener(duration, t => target.position = Vector3.Lerp(start, endValue, t));
        }

        /// <summary>
        /// The mode is ignored and the Euler angles are interpolated one by one, unlike DOTween's
        /// Fast mode, which takes the shortest path: from 350 to 10 degrees this stub turns back
        /// through 180.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = target.localRotation.eulerAngles;
            return new Tweener(duration, t => target.localRotation = Quaternion.Euler(Vector3.Lerp(start, endValue, t)));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            Color c = target.color;
            return target.DOColor(new Color(c.r, c.g, c.b, endValue), duration);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color s = target.color;
            return new Tweener(duration, t => target.color = new Color(s.r + (endValue.r - s.r) * t, s.g + (endValue.g - s.g) * t, s.b + (endValue.b - s.b) * t, s.a + (endValue.a - s.a) * t));
        }
    }
}
