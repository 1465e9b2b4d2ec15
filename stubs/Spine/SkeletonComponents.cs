// Stand-in for Spine.Unity's SkeletonRenderer, SkeletonAnimation and SkeletonGraphic (Spine runtime for
// Unity): components that own a skeleton and an animation state, which their Update advances with the
// scaled frame time while the component is active and enabled. Nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        [NonSerialized]
        private SkeletonData skeletonData;
        [NonSerialized]
        private Skeleton skeleton;

        internal SkeletonData Data
        {
            get
            {
                if (this.skeletonData == null)
                {
                    this.skeletonData = new SkeletonData();
                }
                return this.skeletonData;
            }
        }

        public Skeleton Skeleton
        {
            get
            {
                if (this.skeleton == null)
                {
                    this.skeleton = new Skeleton(this.Data);
                }
                return this.skeleton;
            }
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [NonSerialized]
        private Spine.AnimationState state;

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (this.state == null)
                {
                    this.state = new Spine.AnimationState(this.Data);
                }
                return this.state;
            }
        }

        public string AnimationName
        {
            get
            {
                TrackEntry entry = this.state == null ? null : this.state.GetCurrent(0);
                return entry == null ? null : entry.animation.Name;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.AnimationState.ClearTracks();
                }
                else
                {
                    // Always plays once on track 0, while Spine uses the component's loop flag; an
                    // empty name clears every track, not only track 0.
                    this.AnimationState.SetAnimation(0, value, false);
                }
            }
        }

        private void Update()
        {
            // Nothing advances until AnimationState is first read, and unlike Spine the skeleton
            // is never posed from the state.
            if (this.state != null)
            {
                this.state.Update(Time.deltaTime);
            }
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        [NonSerialized]
        private SkeletonData skeletonData;
        [NonSerialized]
        private Skeleton skeleton;
        [NonSerialized]
        private Spine.AnimationState state;

        public SkeletonData SkeletonData
        {
            get
            {
                if (this.skeletonData == null)
                {
                    this.skeletonData = new SkeletonData();
                }
                return this.skeletonData;
            }
        }

        public Skeleton Skeleton
        {
            get
            {
                if (this.skeleton == null)
                {
                    this.skeleton = new Skeleton(this.SkeletonData);
                }
                return this.skeleton;
            }
            set
            {
                this.skeleton = value;
            }
        }

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (this.state == null)
                {
                    this.state = new Spine.AnimationState(this.SkeletonData);
                }
                return this.state;
            }
        }

        private void Update()
        {
            // Always scaled time here; Spine's SkeletonGraphic can use unscaled time or freeze.
            if (this.state != null)
            {
                this.state.Update(Time.deltaTime);
            }
        }
    }
}
