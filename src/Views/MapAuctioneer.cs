/*
 * Plays Spine animations on track 0 for the auction desk character. PlayAnimation can queue the
 * looping desk idle to follow a one-off animation. RemoveRaiseHammerAnimation restores idle only
 * when the hammer raise is the current animation.
 */
using Spine.Unity;
using LORVAFEN.Models;
using UnityEngine;

public class MapAuctioneer : DisposableMono
{
    public Auctioneer Data;

    public SkeletonAnimation SkeletonAnimation;

    public void PlayIdleAnimation()
    {
        SkeletonAnimation.AnimationState.SetAnimation(0, "AuctioneerIdleDesk", true);
    }

    public void PlayAnimation(string animationName, bool isLoop = false, bool resumeIdle = true)
    {
        SkeletonAnimation.AnimationState.SetAnimation(0, animationName, isLoop);

        if (resumeIdle)
        {
            // Queues the looping idle to start after the animation just set.
            SkeletonAnimation.AnimationState.AddAnimation(0, "AuctioneerIdleDesk", true ,0);
        }
    }

    public void RemoveRaiseHammerAnimation()
    {
        if (SkeletonAnimation.AnimationName == "AuctioneerRaiseHammer")
        {
            PlayIdleAnimation();
        }
    }
}
