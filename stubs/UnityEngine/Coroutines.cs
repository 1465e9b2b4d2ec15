// Stand-in for Unity's coroutines (Unity engine): Coroutine and the yield instructions, and the scheduler
// that resumes them. StartCoroutine runs a routine to its first yield at once. yield null (or any plain
// object) resumes on the next frame after the Updates; WaitForSeconds on scaled time, WaitForSecondsRealtime
// on unscaled time, WaitUntil/WaitWhile when their condition allows; WaitForEndOfFrame at the end of the
// frame; a yielded IEnumerator runs as a nested coroutine and a yielded Coroutine is waited for.
// Coroutines stop when their behaviour's GameObject is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            RealtimeSeconds,
            Until,
            While,
            EndOfFrame,
            Nested,
        }

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool finished;
        internal Wait wait;
        internal int yieldFrame;
        internal int yieldPhase;
        internal double resumeAt;
        internal Func<bool> condition;
        internal List<Coroutine> waiters;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// In Unity this class, WaitUntil and WaitWhile derive from CustomYieldInstruction and are
    /// IEnumerators. In this stub they derive from nothing, so the scheduler tells them apart by
    /// type and never steps them as nested routines.
    /// </summary>
    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            this.seconds = time;
        }
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    public sealed class WaitWhile
    {
        internal readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    /// <summary>
    /// The scheduler has no case for this type, so yielding one resumes the coroutine on the next
    /// frame, as any unrecognised object does. Unity resumes it only once the operation is done.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
    }

    internal static class CoroutineScheduler
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static int phase;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (owner.isDestroyed || (object)owner.gameObjectValue == null || !owner.gameObjectValue.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            return StartInternal(owner, routine);
        }

        private static Coroutine StartInternal(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            if (owner.coroutines == null)
            {
                owner.coroutines = new List<Coroutine>();
            }
            owner.coroutines.Add(c);
            running.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            if (c.finished)
            {
                return;
            }
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                EnginePlayer.LogException(e);
                more = false;
            }
            if (c.finished)
            {
                return;
            }
            if (!more)
            {
                Finish(c);
                return;
            }
            HandleYield(c, c.routine.Current);
        }

        private static void HandleYield(Coroutine c, object value)
        {
            c.yieldFrame = Time.frameCount;
            c.yieldPhase = phase;
            c.condition = null;
            c.wait = Coroutine.Wait.NextFrame;
            if (value == null)
            {
                return;
            }
            WaitForSeconds seconds = value as WaitForSeconds;
            WaitForSecondsRealtime realtime = value as WaitForSecondsRealtime;
            WaitUntil until = value as WaitUntil;
            WaitWhile whileWait = value as WaitWhile;
            Coroutine other = value as Coroutine;
            IEnumerator nested = value as IEnumerator;
            if (seconds != null)
            {
                c.wait = Coroutine.Wait.Seconds;
                c.resumeAt = Time.scaledTime + seconds.seconds;
            }
            else if (realtime != null)
            {
                c.wait = Coroutine.Wait.RealtimeSeconds;
                c.resumeAt = Time.unscaledTime + realtime.seconds;
            }
            else if (until != null)
            {
                c.wait = Coroutine.Wait.Until;
                c.condition = until.predicate;
            }
            else if (whileWait != null)
            {
                c.wait = Coroutine.Wait.While;
                c.condition = whileWait.predicate;
            }
            else if (value is WaitForEndOfFrame)
            {
                c.wait = Coroutine.Wait.EndOfFrame;
            }
            else if (other != null)
            {
                WaitFor(c, other);
            }
            else if (nested != null)
            {
                WaitFor(c, StartInternal(c.owner, nested));
            }
        }

        private static void WaitFor(Coroutine c, Coroutine other)
        {
            if (other.finished)
            {
                return;
            }
            c.wait = Coroutine.Wait.Nested;
            if (other.waiters == null)
            {
                other.waiters = new List<Coroutine>();
            }
            other.waiters.Add(c);
        }

        private static void Finish(Coroutine c)
        {
            c.finished = true;
            if (c.owner.coroutines != null)
            {
                c.owner.coroutines.Remove(c);
            }
            if (c.waiters != null)
            {
                List<Coroutine> waiters = c.waiters;
                c.waiters = null;
                foreach (Coroutine waiter in waiters)
                {
                    if (!waiter.finished && waiter.wait == Coroutine.Wait.Nested)
                    {
                        Step(waiter);
                    }
                }
            }
        }

        // After the Updates: everything but end-of-frame waits.
        internal static void RunNormal()
        {
            phase++;
            int frame = Time.frameCount;
            foreach (Coroutine c in Snapshot())
            {
                if (c.finished || c.yieldFrame >= frame)
                {
                    continue;
                }
                bool resume;
                switch (c.wait)
                {
                    case Coroutine.Wait.NextFrame:
                        resume = true;
                        break;
                    case Coroutine.Wait.Seconds:
                        resume = Time.scaledTime >= c.resumeAt - 0.00001;
                        break;
                    case Coroutine.Wait.RealtimeSeconds:
                        resume = Time.unscaledTime >= c.resumeAt - 0.00001;
                        break;
                    case Coroutine.Wait.Until:
                        resume = Check(c.condition, true);
                        break;
                    case Coroutine.Wait.While:
                        resume = !Check(c.condition, false);
                        break;
                    default:
                        resume = false;
                        break;
                }
                if (resume)
                {
                    Step(c);
                }
            }
        }

        internal static void RunEndOfFrame()
        {
            phase++;
            int current = phase;
            foreach (Coroutine c in Snapshot())
            {
                if (!c.finished && c.wait == Coroutine.Wait.EndOfFrame && c.yieldPhase < current)
                {
                    Step(c);
                }
            }
        }

        private static bool Check(Func<bool> condition, bool onError)
        {
            try
            {
                return condition == null || condition();
            }
            catch (Exception e)
            {
                EnginePlayer.LogException(e);
                return onError;
            }
        }

        private static Coroutine[] Snapshot()
        {
            running.RemoveAll(c => c.finished);
            return running.ToArray();
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine == null || !ReferenceEquals(routine.owner, owner))
            {
                return;
            }
            routine.finished = true;
            owner.coroutines.Remove(routine);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null || owner.coroutines == null)
            {
                return;
            }
            foreach (Coroutine c in owner.coroutines.ToArray())
            {
                if (ReferenceEquals(c.routine, routine))
                {
                    Stop(owner, c);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (owner.coroutines == null || owner.coroutines.Count == 0)
            {
                return;
            }
            foreach (Coroutine c in owner.coroutines)
            {
                c.finished = true;
            }
            owner.coroutines.Clear();
        }

        internal static void Reset()
        {
            foreach (Coroutine c in running)
            {
                c.finished = true;
            }
            running.Clear();
            phase = 0;
        }
    }
}
