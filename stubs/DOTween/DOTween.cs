// Stand-in for DG.Tweening.DOTween and its delegates and enums (DOTween): the list of running tweens,
// advanced by EnginePlayer.RunFrame with the frame's scaled delta time. Easing is ignored (every tween is
// linear); tweens play as soon as they are made, as with DOTween's default auto-play.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// DOTween's Ease has many more values; this one keeps five.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        OutCubic,
        Flash,
    }

    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    /// <summary>
    /// DOTween also has WorldAxisAdd.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        LocalAxisAdd,
    }

    /// <summary>
    /// DOTween's ScrambleMode also has All, Uppercase, Lowercase, Numerals and Custom.
    /// </summary>
    public enum ScrambleMode
    {
        None,
    }

    public static class DOTween
    {
        private static readonly List<Tween> running = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            running.Add(sequence);
            return sequence;
        }

        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
        {
            return Tweener.Create(null, duration, () =>
            {
                long start = getter();
                return p => setter(p >= 1f ? endValue : (long)Math.Round(start + (endValue - start) * (double)p));
            });
        }

        internal static void Register(Tween tween)
        {
            running.Add(tween);
        }

        internal static void Unregister(Tween tween)
        {
            running.Remove(tween);
        }

        internal static void Tick(float deltaTime)
        {
            if (running.Count == 0)
            {
                return;
            }
            Tween[] snapshot = running.ToArray();
            foreach (Tween tween in snapshot)
            {
                tween.Tick(deltaTime);
            }
            running.RemoveAll(t => !t.active || t.sequenced);
        }

        internal static void ResetAll()
        {
            foreach (Tween tween in running)
            {
                tween.MarkKilled();
            }
            running.Clear();
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                UnityEngine.EnginePlayer.LogException(e);
            }
        }
    }
}
