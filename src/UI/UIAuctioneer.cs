/*
 * Shows an auctioneer model with a Spine skeleton. It replaces track 0 with the named animation,
 * looping.
 */
using LORVAFEN.Models;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace LORVAFEN.UI {
    public class UIAuctioneer : DisposableMono {
        public SkeletonGraphic SkeletonGraphic;

        public Auctioneer Data { get;set; }
        public void PlayAnimation(string animationName) {
            SkeletonGraphic.AnimationState.SetAnimation(0, animationName, true);
        }
    }
}
