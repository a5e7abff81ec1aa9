// Stand-in for DOTween (not DOTween): the tweens the game starts, moved with the frames by a
// hidden object kept across scenes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo }

    public enum Ease { Linear, InOutSine, OutQuad }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool killed;

        internal abstract void Apply(float t);

        /// <summary>
        /// Kill takes no arguments here, so it only stops the tween. DOTween's Kill(bool complete)
        /// can first send the tween to its end value.
        /// </summary>
        public void Kill() => killed = true;

        internal void Step(float deltaTime)
        {
            if (!target)
            {
                killed = true;
                return;
            }
            elapsed += deltaTime;
            while (elapsed >= duration && !killed)
            {
                elapsed -= duration;
                loopsDone++;
                if (loops != -1 && loopsDone >= loops)
                {
                    Apply(Eased(Backward(loopsDone - 1) ? 0f : 1f));
                    killed = true;
                    onComplete?.Invoke();
                }
            }
            if (!killed) Apply(Eased(Backward(loopsDone) ? 1f - elapsed / duration : elapsed / duration));
        }

        private bool Backward(int loop) => loopType == LoopType.Yoyo && loop % 2 == 1;

        private float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return -(float)(Math.Cos(Math.PI * t) - 1) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Action<float> setter;

        internal Tweener(UnityEngine.Object target, float duration, Action<float> setter)
        {
            this.target = target;
            this.duration = duration;
            this.setter = setter;
            DOTweenComponent.Add(this);
        }

        internal override void Apply(float t) => setter(t);
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent instance;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (!instance)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(tween);
        }

        private void Update()
        {
            foreach (Tween tween in tweens.ToArray()) if (!tween.killed) tween.Step(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            // This stub reads the start scale when the tween is created, while DOTween reads start
            // values only when the tween first starts playing.
            Vector3 start = target.localScale;
            return new Tweener(target, duration, t => target.localScale = start + (endValue - start) * t);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float start = target.fillAmount;
            return new Tweener(target, duration, t => target.fillAmount = start + (endValue - start) * t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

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
