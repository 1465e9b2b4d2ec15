/*
 * Drives a map character's Spine skeleton by applying a skin from a Character model, queuing
 * animations on track 0 and passing Spine animation events to a single registered callback. Load
 * should run before idle, walk or resumeIdle playback, because those read Character and
 * IsBackFacing to choose the clip. Start subscribes to the animation state's events, and
 * AddEventCb replaces any earlier callback instead of adding another.
 */
using System;
using MyB;
using Spine;
using Spine.Unity;
using LORVAFEN.Models;
using UnityEngine;

public class MapCharacter : DisposableMono
{
    public string ReferenceID;

    public GameObject Parent
    {
        get;
        set;
    }

    public Transform DisplayRoot;
    public SkeletonAnimation SkeletonAnimation;
    public Character Character
    {
        get;
        protected set;
    }

    public bool IsBackFacing
    {
        get;
        protected set;
    }

    private Action<string> _animationEventCB;

    public void Start()
    {
        SkeletonAnimation.AnimationState.Event += OnEventCalled;
    }

    public void Load(Character character)
    {
        Character = character;

        if (Character != null && !string.IsNullOrEmpty(Character.SkinName))
        {
            // The skin name is checked first, so an unknown skin is only logged and the current
            // skin stays.
            if (SkeletonAnimation.Skeleton.Data.FindSkin(Character.SkinName) != null)
            {
                SkeletonAnimation.Skeleton.SetSkin(character.SkinName);
                // Resetting slots to the setup pose shows the new skin's attachments, and applying
                // the state poses the skeleton now rather than on the next update.
                SkeletonAnimation.Skeleton.SetSlotsToSetupPose();
                SkeletonAnimation.AnimationState.Apply(SkeletonAnimation.Skeleton);
            }
            else
            {
                Debug.Log(string.Format("Skin not found: {0}", Character.SkinName));
            }
        }
    }

    public void SetSkin(string skinName)
    {
        ClearDisposables();
        SkeletonAnimation.Skeleton.SetSkin(skinName);
        SkeletonAnimation.Skeleton.SetSlotsToSetupPose();
        SkeletonAnimation.AnimationState.Apply(SkeletonAnimation.Skeleton);
    }

    public static void SetZPosition(Transform displayObject)
    {
        // Z follows y scaled down, so y = 250 gives z = 0.025 and objects higher on the map get a
        // larger z.
        displayObject.transform.position = new Vector3(displayObject.transform.position.x, displayObject.transform.position.y, displayObject.transform.position.y / 10000f);
    }


    public void PlayAnimation(string animationName, bool resumeIdle = true, bool isLoop = false)
    {
        if (HasAnimation(animationName))
        {
            SkeletonAnimation.AnimationState.SetAnimation(0, animationName, isLoop);
            // Idle loops after the clip, in the current facing.
            if (resumeIdle)
                SkeletonAnimation.AnimationState.AddAnimation(0, Character.GetIdleAnimation(IsBackFacing), true, 0f);
        }
        else
            Debug.LogError(string.Format("animation not found. skin: {0}, animation name: {1}", SkeletonAnimation.Skeleton.Skin.Name, animationName));
    }

    public void PlayAnimations(string[] animationNameArray, bool resumeIdle = true, bool isLoop = false)
    {
        for (int i = 0; i < animationNameArray.Length; ++i)
        {
            if (!HasAnimation(animationNameArray[i]))
                continue;
            // The position in the array picks the call even when names are skipped. For
            // ["a","b","c"], a replaces the track, b is queued and c is queued with isLoop. If a
            // is missing, b is queued behind whatever was already playing.
            if (i == 0)
                SkeletonAnimation.AnimationState.SetAnimation(0, animationNameArray[i], false);
            else if (i == animationNameArray.Length - 1)
                SkeletonAnimation.AnimationState.AddAnimation(0, animationNameArray[i], isLoop, 0f);
            else
                SkeletonAnimation.AnimationState.AddAnimation(0, animationNameArray[i], false, 0f);
        }
        if (resumeIdle)
            SkeletonAnimation.AnimationState.AddAnimation(0, Character.GetIdleAnimation(IsBackFacing), true, 0f);
    }

    public void PlayIdleAnimation()
    {
        SkeletonAnimation.AnimationState.SetAnimation(0, Character.GetIdleAnimation(IsBackFacing), true);
    }

    public void PlayWalkAnimation()
    {
        SkeletonAnimation.AnimationState.SetAnimation(0, Character.GetWalkAnimation(IsBackFacing), true);
    }

    private void OnEventCalled(TrackEntry trackEntry, Spine.Event e)
    {
        // Events that arrive before AddEventCb or after RemoveCbs are dropped, and the callback
        // gets only the event name.
        if (_animationEventCB != null) 
            _animationEventCB(e.Data.Name);
    }

    public void AddEventCb(Action<string> cb)
    {
        _animationEventCB = cb;
    }

    public void RemoveCbs()
    {
        _animationEventCB = null;
    }

    public float GetAnimationLength(string playAnimation)
    {
        if (Character != null && playAnimation != null)
        {
            Spine.Animation sa = SkeletonAnimation.Skeleton.Data.FindAnimation(playAnimation);
            if (sa != null)
                return sa.Duration;
        }
        // Returns 0 when no Character is loaded, the name is null or the clip does not exist.
        return 0f;
    }

    public bool HasAnimation(string playAnimation)
    {
        return SkeletonAnimation != null && SkeletonAnimation.Skeleton.Data.FindAnimation(playAnimation) != null;
    }

    public void SetFacing(bool isBackFacing = false)
    {
        // This affects only later idle and walk choices, not the animation already playing.
        IsBackFacing = isBackFacing;
    }
}
