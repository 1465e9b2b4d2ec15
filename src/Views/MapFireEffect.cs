/*
 * Shows a looping Spine fire animation on track 0 when played, and clears its tracks before hiding
 * it when stopped.
 */
using Spine.Unity;
using UnityEngine;

public class MapFireEffect : MonoBehaviour
{
    public SkeletonAnimation SpineFireAnimation;

    public void Play()
    {
        SpineFireAnimation.gameObject.SetActive(true);
        SpineFireAnimation.AnimationState.SetAnimation(0, "animation", true);
    }

    public void Stop()
    {
        SpineFireAnimation.AnimationState.ClearTracks();
        SpineFireAnimation.gameObject.SetActive(false);
    }
}
