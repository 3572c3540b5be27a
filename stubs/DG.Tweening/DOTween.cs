// Stand-in for the DOTween tweening library (DG.Tweening): tweens advanced on the engine stand-in's frames by an object kept across scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease { Linear, OutCubic, InOutCubic, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum UpdateType { Normal, Late }
    public delegate void TweenCallback();

    public static class DOTween
    {
        static readonly List<Tweener> live = new List<Tweener>();
        static TweenRunner runner;

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(null, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        // Kills the tweens with this id or this target.
        public static void Kill(object targetOrId)
        {
            foreach (var t in live.ToArray()) if (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId)) t.Kill(false);
        }

        public static void KillAll()
        {
            foreach (var t in live.ToArray()) t.Kill(false);
        }

        internal static Tweener Add(Tweener tween)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            live.Add(tween);
            return tween;
        }

        internal static void Step(bool late)
        {
            foreach (var t in live.ToArray())
            {
                if (t.killed || t.late != late) continue;
                try { t.Step(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { t.killed = true; Debug.LogException(e); }
            }
            live.RemoveAll(t => t.killed);
        }
    }

    internal sealed class TweenRunner : MonoBehaviour
    {
        void Update() { DOTween.Step(false); }
        void LateUpdate() { DOTween.Step(true); }
    }

    public abstract class Tweener
    {
        public object id;
        internal bool killed, unscaled, late;
        internal readonly Object target;
        readonly float duration;
        float delay, elapsed;
        bool started;
        int loops = 1;
        LoopType loopType;
        /// <summary>
        /// The default ease in this stub is Linear, whereas the DOTween library starts new tweens
        /// with OutQuad unless its settings change that default.
        /// </summary>
        Ease ease = Ease.Linear;
        TweenCallback onComplete;

        internal Tweener(Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
        }

        // Captures the start value when the tween starts (after its delay).
        protected abstract void Begin();
        // 0 is the start value, 1 the end value; exactly 0 or 1 lands exactly on it.
        protected abstract void Apply(float e);
        protected abstract void Swap();

        public Tweener SetEase(Ease e) { ease = e; return this; }
        public Tweener SetLoops(int count, LoopType type) { loops = count; loopType = type; return this; }
        public Tweener SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public Tweener SetUpdate(UpdateType type, bool isIndependentUpdate) { late = type == UpdateType.Late; return SetUpdate(isIndependentUpdate); }
        public Tweener SetDelay(float seconds) { delay = seconds; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tweener From() { Swap(); return this; }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            killed = true;
            if (complete && TargetAlive)
            {
                if (!started) Begin();
                Apply(FinalSide);
                if (onComplete != null) onComplete();
            }
        }

        bool TargetAlive { get { return ReferenceEquals(target, null) || target != null; } }
        float FinalSide { get { return loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0f : 1f; } }

        internal void Step(float dt)
        {
            if (!TargetAlive) { killed = true; return; }
            if (!started)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
                started = true;
                Begin();
            }
            elapsed += dt;
            int loop = duration > 0 ? (int)(elapsed / duration) : int.MaxValue;
            if (loops >= 0 && loop >= Math.Max(loops, 1))
            {
                Apply(FinalSide);
                killed = true;
                if (onComplete != null) onComplete();
                return;
            }
            if (duration <= 0) { Apply(1f); return; }
            float t = elapsed / duration - loop;
            Apply(Eased(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - t : t));
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.OutCubic: t -= 1; return t * t * t + 1;
                case Ease.InOutCubic:
                    if (t < 0.5f) return 4 * t * t * t;
                    t = 2 * t - 2;
                    return 0.5f * t * t * t + 1;
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1 / d) return n * t * t;
                    if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
                    if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
                    t -= 2.625f / d;
                    return n * t * t + 0.984375f;
                default: return t;
            }
        }
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> get;
        readonly Action<T> set;
        readonly Func<T, T, float, T> lerp;
        T start, end;
        bool fromSet;

        internal ValueTweener(Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
            : base(target, duration)
        {
            this.get = get;
            this.set = set;
            this.end = end;
            this.lerp = lerp;
        }

        protected override void Begin() { if (!fromSet) start = get(); }
        protected override void Apply(float e) { set(e == 1f ? end : e == 0f ? start : lerp(start, end, e)); }

        protected override void Swap()
        {
            T now = get();
            start = end;
            end = now;
            fromSet = true;
            set(start);
        }
    }
}
