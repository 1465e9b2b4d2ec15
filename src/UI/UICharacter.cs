/*
 * Shows a character through a Spine SkeletonGraphic. Load stores the character and applies its
 * skin by name. LoadSkin falls back to the skeleton's default skin and logs an error when the name
 * is not found. PlayAnimation acts only after a named skin was found, and can queue the
 * character's idle for the facing chosen through SetFacing.
 */
using Spine;
using Spine.Unity;
using LORVAFEN.Models;
using UnityEngine;

namespace LORVAFEN.UI
{
    public class UICharacter : MonoBehaviour
    {
        public SkeletonGraphic SkeletonGraphic;

        public Character Character { get; protected set; }

        public string PrefabType { get; set; }

        public bool IsBackFacing { get; protected set; }

        private Skin _skin;

        public void Load(Character character)
        {
            Character = character;
            if (Character != null && !string.IsNullOrEmpty(Character.SkinName))
            {
                LoadSkin(Character.SkinName);
            }
        }

        public void LoadSkin(string skinName)
        {
            _skin = SkeletonGraphic.SkeletonData.FindSkin(skinName);
            // The default skin keeps the skeleton drawn even when the named skin is missing, but
            // _skin stays null.
            SkeletonGraphic.Skeleton.SetSkin(_skin != null ? _skin : SkeletonGraphic.SkeletonData.defaultSkin);
            // Resetting the slots makes their attachments come from the skin just set, and Apply
            // then re-poses them for the current track state.
            SkeletonGraphic.Skeleton.SetSlotsToSetupPose();
            SkeletonGraphic.AnimationState.Apply(SkeletonGraphic.Skeleton);
            if (_skin == null)
            {
                Debug.LogError(string.Format("Skin not found {0}", skinName));
            }
        }

        public void PlayIdleAnimation()
        {
            // Loops the front idle with no idle queued after it, whatever IsBackFacing is.
            PlayAnimation("StandIdleFront", false, true);
        }

        public void PlayAnimation(string animationName, bool resumeIdle = true, bool isLoop = false)
        {
            // After a failed LoadSkin, every animation request is ignored even though the default
            // skin is visible.
            if (_skin != null) {
                var animation = SkeletonGraphic.SkeletonData.FindAnimation(animationName);
                if (animation != null){
                    SkeletonGraphic.AnimationState.SetAnimation(0, animationName, isLoop);
                    if(resumeIdle)
                    {
                        // Queued on track 0 with delay 0 so the idle loops as soon as the one-shot
                        // animation ends; this needs Character to be set.
                        SkeletonGraphic.AnimationState.AddAnimation(0, Character.GetIdleAnimation(IsBackFacing), true, 0);
                    }
                }
            }
        }


        public void SetColor(Color color)
        {
            SkeletonGraphic.color = color;
        }

        public bool HasSkin(string skinName)
        {
            return SkeletonGraphic.SkeletonData.FindSkin(skinName) != null;
        }

        public void SetFacing(bool isBackFacing = false)
        {
            IsBackFacing = isBackFacing;
        }

        public void StopAnimation()
        {
            SkeletonGraphic.AnimationState.SetEmptyAnimations(0);
        }
    }
}
