// Stand-in for Spine.AnimationState and TrackEntry (Spine runtime): one animation per track, advanced by
// its skeleton component's Update with the scaled frame time. A non-looping animation raises Complete once
// when its Duration has passed and then holds; a looping one raises Complete at the end of every loop.
// AddAnimation queues an animation that starts after the current one ends (plus delay) or, with a delay
// above 0, that many seconds after the current one started.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        internal int trackIndex;
        internal Animation animation;
        internal bool loop;
        internal float time;
        internal int completedLoops;
        internal TrackEntry next;
        internal float nextStartsAt;

        internal TrackEntry()
        {
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        private readonly SkeletonData data;
        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public event TrackEntryDelegate Complete;

        // No animation data, so no events: handlers are accepted and never called.
        public event TrackEntryEventDelegate Event
        {
            add { }
            remove { }
        }

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        internal TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return this.tracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = this.NewEntry(trackIndex, animationName, loop);
            this.tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = this.NewEntry(trackIndex, animationName, loop);
            TrackEntry last = this.GetCurrent(trackIndex);
            if (last == null)
            {
                if (delay > 0f)
                {
                    entry.time = -delay;
                }
                this.tracks[trackIndex] = entry;
                return entry;
            }
            float elapsed = 0f;
            while (last.next != null)
            {
                last = last.next;
            }
            if (last == this.GetCurrent(trackIndex))
            {
                elapsed = last.time;
            }
            float duration = last.animation.Duration;
            if (delay > 0f)
            {
                last.nextStartsAt = delay;
            }
            else if (last.loop && duration > 0f)
            {
                last.nextStartsAt = ((int)(elapsed / duration) + 1) * duration + delay;
            }
            else
            {
                last.nextStartsAt = duration + delay;
            }
            last.next = entry;
            return entry;
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            this.tracks.Remove(trackIndex);
            // The track is cleared at once and null is returned, whereas Spine returns a
            // TrackEntry for an empty animation that mixes out over mixDuration.
            return null;
        }

        public void SetEmptyAnimations(float mixDuration)
        {
            this.tracks.Clear();
        }

        public void ClearTracks()
        {
            this.tracks.Clear();
        }

        public bool Apply(Skeleton skeleton)
        {
            // Nothing is posed and true is returned, whereas Spine applies the tracks' current
            // animations to the skeleton's bones here.
            return true;
        }

        private TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry();
            entry.trackIndex = trackIndex;
            // An unknown name gets a new Animation of that name, whereas Spine throws an
            // ArgumentException when the animation is not found.
            entry.animation = this.data.FindAnimation(animationName) ?? new Animation(animationName);
            entry.loop = loop;
            return entry;
        }

        internal void Update(float deltaTime)
        {
            foreach (int index in new List<int>(this.tracks.Keys))
            {
                TrackEntry entry = this.GetCurrent(index);
                if (entry == null)
                {
                    continue;
                }
                entry.time += deltaTime;
                if (entry.time < 0f)
                {
                    continue;
                }
                float duration = entry.animation.Duration;
                int guard = 0;
                while ((entry.loop || entry.completedLoops == 0)
                    && entry.time >= (entry.completedLoops + 1) * duration - 0.0001f && guard++ < 1000)
                {
                    entry.completedLoops++;
                    this.RaiseComplete(entry);
                    if (this.GetCurrent(index) != entry || duration <= 0f)
                    {
                        break;
                    }
                }
                if (this.GetCurrent(index) == entry && entry.next != null && entry.time >= entry.nextStartsAt - 0.0001f)
                {
                    TrackEntry next = entry.next;
                    next.time = 0f;
                    this.tracks[index] = next;
                }
            }
        }

        private void RaiseComplete(TrackEntry entry)
        {
            TrackEntryDelegate handler = this.Complete;
            if (handler == null)
            {
                return;
            }
            try
            {
                handler(entry);
            }
            catch (System.Exception e)
            {
                UnityEngine.EnginePlayer.LogException(e);
            }
        }
    }
}
