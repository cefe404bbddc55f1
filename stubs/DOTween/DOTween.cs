// Stand-in for DOTween (DG.Tweening): tweens move their value over their time on the frame loop,
// then run OnComplete. Not DOTween's code: written from the calls the game makes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InExpo, OutExpo, InOutExpo, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce }

    public abstract class Tween
    {
        internal float mDelay, mDelaySet, mElapsed, mDuration;
        internal int mLoops = 1, mLoopsDone;
        internal Ease mEase = Ease.OutQuad;
        internal TweenCallback mOnComplete;
        internal bool mKilled, mStarted, mNested;
        internal UnityEngine.Object mTarget;
        internal bool mHasTarget;
        public bool IsActive() => !mKilled;

        protected Tween() { DOTween.Add(this); }

        // Moves the tween on by dt; true once it has finished.
        internal bool Tick(float dt)
        {
            if (mKilled) return true;
            if (mHasTarget && mTarget == null) { mKilled = true; return true; }
            if (mDelay > 0) { mDelay -= dt; if (mDelay > 0) return false; dt = -mDelay; mDelay = 0; }
            if (!mStarted) { mStarted = true; Begin(); }
            mElapsed += dt;
            while (mElapsed >= mDuration)
            {
                Apply(1);
                mLoopsDone++;
                if (mLoops >= 0 && mLoopsDone >= mLoops) { Finish(); return true; }
                mElapsed = mDuration > 0 ? mElapsed - mDuration : 0;
                Begin();
                if (mDuration <= 0) return false;
            }
            Apply(mDuration <= 0 ? 1 : DOTween.Evaluate(mEase, mElapsed / mDuration));
            return false;
        }

        internal void Restart() { mKilled = mStarted = false; mElapsed = 0; mLoopsDone = 0; mDelay = mDelaySet; }

        internal void Finish()
        {
            mKilled = true;
            mOnComplete?.Invoke();
        }

        internal virtual void Begin() { }
        internal abstract void Apply(float t);
    }

    public class Tweener : Tween
    {
        readonly Action mBegin;
        readonly Action<float> mApply;
        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            mTarget = target;
            mHasTarget = target is object;
            mDuration = duration;
            mBegin = begin;
            mApply = apply;
        }
        internal override void Begin() => mBegin?.Invoke();
        internal override void Apply(float t) => mApply(t);
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> mItems = new List<KeyValuePair<float, Tween>>();
        float mAppendAt;
        internal Sequence() { mEase = Ease.Linear; }

        public Sequence Append(Tween t) { Insert(mAppendAt, t); mAppendAt += t.mDelay + t.mDuration * Math.Max(1, t.mLoops); return this; }
        public Sequence Insert(float atPosition, Tween t)
        {
            t.mNested = true;
            mItems.Add(new KeyValuePair<float, Tween>(atPosition, t));
            mDuration = Math.Max(mDuration, atPosition + t.mDelay + t.mDuration * Math.Max(1, t.mLoops));
            return this;
        }

        float mPosition;
        internal override void Begin()
        {
            mPosition = 0;
            foreach (var item in mItems) item.Value.Restart();
        }
        internal override void Apply(float t)
        {
            float now = t * mDuration, dt = now - mPosition;
            mPosition = now;
            foreach (var item in mItems)
            {
                if (item.Value.mKilled || now < item.Key) continue;
                // At the sequence's end every finite tween in it ends too, whatever rounding left over.
                item.Value.Tick(t >= 1 && item.Value.mLoops >= 0 ? float.MaxValue : Math.Min(dt, now - item.Key));
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> sTweens = new List<Tween>();
        static TweenRunner sRunner;

        internal static void Add(Tween t)
        {
            if (sRunner == null)
            {
                sTweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                sRunner = go.AddComponent<TweenRunner>();
            }
            sTweens.Add(t);
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in sTweens.ToArray())
                if (t.mNested || t.Tick(dt)) sTweens.Remove(t);
        }

        public static Sequence Sequence() => new Sequence();

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -(float)(Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (float)Math.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
                case Ease.InExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InBack: return (s + 1) * t * t * t - s * t * t;
                case Ease.OutBack: return 1 + (s + 1) * (float)Math.Pow(t - 1, 3) + s * (float)Math.Pow(t - 1, 2);
                case Ease.InElastic: return t <= 0 ? 0 : t >= 1 ? 1 : -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((t * 10 - 10.75) * 2 * Math.PI / 3));
                case Ease.OutElastic: return t <= 0 ? 0 : t >= 1 ? 1 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
                // Eases with no case here, such as InOutExpo, InOutElastic, InOutBack and the
                // bounce eases, fall back to the OutQuad curve 1-(1-t)^2; DOTween itself gives
                // each of them its own curve.
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.mEase = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.mDelay = t.mDelaySet = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.mLoops = loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.mOnComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.mKilled) return;
            if (complete) { t.Apply(1); t.Finish(); }
            else t.mKilled = true;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            Vector3 from = Vector3.zero, to = Vector3.zero;
            return new Tweener(target, duration, () => { from = get(); to = end(from); }, t => set(from + (to - from) * t));
        }
        static Tweener Fade(UnityEngine.Object target, float duration, Func<Color> get, Action<Color> set, float endValue)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = get().a, t => { Color c = get(); c.a = from + (endValue - from) * t; set(c); });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.localScale, v => target.localScale = v, _ => endValue);
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        /// <summary>
        /// Here and in the other shortcuts below, the snapping argument is ignored; DOTween rounds
        /// the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            To(target, duration, () => target.position, v => target.position = v, _ => endValue);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            To(target, duration, () => target.localPosition, v => target.localPosition = v, f => new Vector3(f.x, endValue, f.z));
        /// <summary>
        /// vibrato and randomness are ignored: each frame sets a fresh random offset in x and y
        /// within strength, shrinking linearly when fadeOut is set, and the last step restores the
        /// start position. DOTween uses vibrato for how many shakes it makes and randomness for how
        /// their directions vary.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localPosition, t =>
                target.localPosition = t >= 1 ? from : from + new Vector3(UnityEngine.Random.Range(-strength, strength), UnityEngine.Random.Range(-strength, strength), 0) * (fadeOut ? 1 - t : 1));
        }
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, _ => endValue);
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, f => new Vector3(endValue, f.y, 0));
        public static Tweener DOFade(this Image target, float endValue, float duration) => Fade(target, duration, () => target.color, c => target.color = c, endValue);
        public static Tweener DOFade(this Text target, float endValue, float duration) => Fade(target, duration, () => target.color, c => target.color = c, endValue);
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) => Fade(target, duration, () => target.color, c => target.color = c, endValue);
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.volume, t => target.volume = from + (endValue - from) * t);
        }
    }
}
