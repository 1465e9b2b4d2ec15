// Stand-in for DG.Tweening.Tween, Tweener and Sequence (DOTween). A tween has a duration per loop and a
// number of loops (-1: endless; Restart or Yoyo); its position moves forward with the frames (backward after
// PlayBackwards) and the value at that position is applied to the target each frame, linearly, ending
// exactly on the end value. A tweener reads its start value when it first runs. A sequence places tweens
// and callbacks on a time line (Append, Insert, AppendInterval, AppendCallback, InsertCallback); the tweens
// in it are driven by it alone. OnComplete fires when the last loop ends, then the tween is killed unless
// SetAutoKill(false). A tweener whose target object was destroyed is killed (or, inside a sequence, skipped).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        // Frame times are summed in floats: a tween within this much of its end has reached it.
        private const float Epsilon = 0.0001f;

        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = true;
        internal bool active = true;
        internal bool playing = true;
        internal bool backwards;
        internal bool sequenced;
        internal bool started;
        internal bool complete;
        internal int loop;
        internal float loopElapsed;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;

        internal Tween()
        {
        }

        internal float FullDuration
        {
            get { return this.loops < 0 ? float.PositiveInfinity : this.duration * Math.Max(this.loops, 1); }
        }

        internal float Elapsed
        {
            get { return this.loop * this.duration + this.loopElapsed; }
        }

        internal bool TargetLost
        {
            get { return this.hasTarget && this.target == null; }
        }

        private float ContentPosition
        {
            get { return this.loopType == LoopType.Yoyo && this.loop % 2 == 1 ? this.duration - this.loopElapsed : this.loopElapsed; }
        }

        internal abstract void Startup();

        internal abstract void Render(float position, bool callbacks);

        internal virtual void OnLoopRestart()
        {
        }

        internal virtual void MarkKilled()
        {
            this.active = false;
            this.playing = false;
        }

        internal void Tick(float deltaTime)
        {
            if (!this.active || this.sequenced || !this.playing)
            {
                return;
            }
            if (this.TargetLost)
            {
                this.MarkKilled();
                return;
            }
            if (this.backwards)
            {
                this.GoBackward(deltaTime);
                if (this.loop == 0 && this.loopElapsed <= 0f)
                {
                    this.playing = false;
                }
                return;
            }
            this.GoForward(deltaTime, true);
            if (this.complete && this.active)
            {
                this.playing = false;
                if (this.autoKill)
                {
                    this.MarkKilled();
                }
            }
        }

        internal void GoForward(float amount, bool callbacks)
        {
            if (!this.started)
            {
                this.started = true;
                this.Startup();
            }
            if (this.complete)
            {
                return;
            }
            int guard = 0;
            while (true)
            {
                float space = this.duration - this.loopElapsed;
                if (amount < space - Epsilon)
                {
                    this.loopElapsed += amount;
                    this.Render(this.ContentPosition, callbacks);
                    break;
                }
                amount = Math.Max(0f, amount - space);
                this.loopElapsed = this.duration;
                this.Render(this.ContentPosition, callbacks);
                if (this.loops >= 0 && this.loop + 1 >= Math.Max(this.loops, 1))
                {
                    this.complete = true;
                    break;
                }
                this.loop++;
                this.loopElapsed = 0f;
                this.OnLoopRestart();
                if (this.duration <= 0f || ++guard > 10000 || !this.active)
                {
                    break;
                }
            }
            DOTween.Fire(this.onUpdate);
            if (this.complete && (callbacks || !this.sequenced))
            {
                DOTween.Fire(this.onComplete);
            }
        }

        internal void GoBackward(float amount)
        {
            if (!this.started)
            {
                return;
            }
            this.complete = false;
            while (true)
            {
                if (amount < this.loopElapsed)
                {
                    this.loopElapsed -= amount;
                    this.Render(this.ContentPosition, false);
                    break;
                }
                amount -= this.loopElapsed;
                this.loopElapsed = 0f;
                this.Render(this.ContentPosition, false);
                if (this.loop == 0 || this.duration <= 0f)
                {
                    break;
                }
                this.loop--;
                this.loopElapsed = this.duration;
                if (this.loopType == LoopType.Restart)
                {
                    this.Render(this.ContentPosition, false);
                }
            }
            DOTween.Fire(this.onUpdate);
        }

        // Moves a tween inside a sequence to the given time from its own start.
        internal void GotoElapsed(float time, bool callbacks)
        {
            float full = this.FullDuration;
            time = Math.Max(0f, Math.Min(time, full));
            float current = this.started ? this.Elapsed : 0f;
            if (!this.started || time > current || (time >= full && !this.complete))
            {
                this.GoForward(time - current, callbacks);
            }
            else if (time < current)
            {
                this.GoBackward(current - time);
            }
        }
    }

    public class Tweener : Tween
    {
        private Func<Action<float>> setup;
        private Action<float> apply;

        internal Tweener()
        {
        }

        // setup runs when the tween first plays: it reads the start value and returns the function that
        // applies the value at a progress from 0 to 1.
        internal static Tweener Create(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            Tweener tweener = new Tweener();
            tweener.target = target;
            tweener.hasTarget = (object)target != null;
            tweener.duration = Math.Max(duration, 0f);
            tweener.setup = setup;
            DOTween.Register(tweener);
            return tweener;
        }

        internal override void Startup()
        {
        }

        internal override void Render(float position, bool callbacks)
        {
            if (this.TargetLost)
            {
                return;
            }
            try
            {
                if (this.apply == null)
                {
                    this.apply = this.setup();
                }
                // Progress is handed to apply linearly, with no easing, whereas DOTween shapes it
                // with the tween's ease, which is OutQuad unless SetEase is called.
                this.apply(this.duration > 0f ? position / this.duration : 1f);
            }
            catch (Exception e)
            {
                UnityEngine.EnginePlayer.LogException(e);
            }
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        private readonly List<Item> items = new List<Item>();
        private float contentPosition = -1f;

        internal Sequence()
        {
        }

        internal void AddTween(float at, Tween tween)
        {
            if (tween == null || tween.sequenced || !tween.active || ReferenceEquals(tween, this))
            {
                return;
            }
            tween.sequenced = true;
            DOTween.Unregister(tween);
            this.Insert(new Item { at = at, tween = tween });
            this.duration = Math.Max(this.duration, at + tween.FullDuration);
        }

        internal void AddCallback(float at, TweenCallback callback)
        {
            this.Insert(new Item { at = at, callback = callback });
            this.duration = Math.Max(this.duration, at);
        }

        internal void AddInterval(float interval)
        {
            this.duration += Math.Max(interval, 0f);
        }

        private void Insert(Item item)
        {
            int index = this.items.Count;
            while (index > 0 && this.items[index - 1].at > item.at)
            {
                index--;
            }
            this.items.Insert(index, item);
        }

        internal override void Startup()
        {
        }

        internal override void Render(float position, bool callbacks)
        {
            float from = this.contentPosition;
            this.contentPosition = position;
            if (position >= from)
            {
                foreach (Item item in this.items.ToArray())
                {
                    if (!this.active)
                    {
                        return;
                    }
                    if (item.callback != null)
                    {
                        if (callbacks && item.at > from && item.at <= position)
                        {
                            DOTween.Fire(item.callback);
                        }
                    }
                    else if (item.tween.active && !item.tween.TargetLost
                        && position >= item.at && from <= item.at + item.tween.FullDuration)
                    {
                        item.tween.GotoElapsed(position - item.at, callbacks);
                    }
                }
            }
            else
            {
                for (int i = this.items.Count - 1; i >= 0; i--)
                {
                    Item item = this.items[i];
                    if (item.tween != null && item.tween.active && !item.tween.TargetLost
                        && from >= item.at && position <= item.at + item.tween.FullDuration)
                    {
                        item.tween.GotoElapsed(position - item.at, false);
                    }
                }
            }
        }

        internal override void OnLoopRestart()
        {
            if (this.loopType == LoopType.Restart)
            {
                this.Render(0f, false);
                this.contentPosition = -1f;
            }
        }

        internal override void MarkKilled()
        {
            base.MarkKilled();
            foreach (Item item in this.items)
            {
                if (item.tween != null)
                {
                    item.tween.MarkKilled();
                }
            }
        }
    }
}
