// Stand-in for DG.Tweening.TweenExtensions and TweenSettingsExtensions (DOTween): controlling a tween (Play,
// IsPlaying, Complete, Kill, PlayBackwards, PlayForward, Rewind) and setting it up (sequence building,
// callbacks, loops, auto-kill; SetEase is accepted and ignored). Calls on a killed tween do nothing; a tween
// inside a sequence is controlled through its sequence only.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.sequenced)
            {
                t.playing = true;
            }
            return t;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.playing;
        }

        public static void Complete(this Tween t)
        {
            Complete(t, false);
        }

        // Sends the tween to its end (not for endless loops) and fires OnComplete; withCallbacks also fires
        // the sequence's own callbacks passed on the way.
        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (t == null || !t.active || t.sequenced || t.loops < 0)
            {
                return;
            }
            if (!t.complete)
            {
                float remaining = t.started ? t.FullDuration - t.Elapsed : t.FullDuration;
                t.GoForward(remaining, withCallbacks);
            }
            t.playing = false;
            if (t.autoKill)
            {
                t.MarkKilled();
            }
        }

        // Kills the tween; with complete: true it first completes it (its sequence callbacks included).
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.sequenced)
            {
                return;
            }
            if (complete)
            {
                Complete(t, true);
            }
            t.MarkKilled();
        }

        public static void PlayBackwards(this Tween t)
        {
            if (t != null && t.active && !t.sequenced)
            {
                t.backwards = true;
                t.playing = true;
            }
        }

        public static void PlayForward(this Tween t)
        {
            if (t != null && t.active && !t.sequenced)
            {
                t.backwards = false;
                t.playing = !t.complete;
            }
        }

        // Sends the tween back to its start (the targets get their start values) and pauses it.
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.sequenced)
            {
                return;
            }
            if (t.started)
            {
                t.GoBackward(t.Elapsed);
            }
            t.complete = false;
            t.playing = false;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.AddTween(s.duration, t);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.AddCallback(s.duration, callback);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.AddTween(atPosition, t);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            s.AddCallback(atPosition, callback);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onUpdate = action;
            }
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null)
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return SetLoops(t, loops, LoopType.Restart);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.started)
            {
                t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
                t.loopType = loopType;
            }
            return t;
        }
    }
}
