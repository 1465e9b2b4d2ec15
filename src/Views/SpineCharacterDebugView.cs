/*
 * Debug helper that, on Start, applies a fixed skin, logs every attachment in it, and assigns each
 * attachment whose text contains a fixed substring to its slot.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;

public class SpineCharacterDebugView : MonoBehaviour
{
    public SkeletonAnimation SkeletonAnimation;
	// Use this for initialization
	public void Start () {
	    SkeletonAnimation.Skeleton.SetSkin("108");
	    foreach (var it in SkeletonAnimation.Skeleton.Skin.Attachments)
	    {
		    Debug.Log("Attachment: Key: " + it.Key + " Value: " + it.Value);
	        if (it.Value.ToString().Contains("505"))
	        {
	            int slotIndex = it.Key.slotIndex;
	            // The slot name is found by matching the attachment key's slot index against the
	            // skeleton data's slots.
	            SkeletonAnimation.Skeleton.SetAttachment(
	                SkeletonAnimation.Skeleton.Data.Slots.Where(x => x.index == slotIndex).First().Name,
	                it.Key.name);
	        }
	    }
	}
}
