/*
 * Drives one seat's Spine skeleton. Both appearance setters resolve a skin name, SetHighestBidder
 * toggles the highlight sprite, and PlayBidAnimation gives a short scale punch.
 */
using DG.Tweening;
using Spine.Unity;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using UnityEngine;

namespace LORVAFEN.Views
{
    /// <summary>
    /// A bidder seated in the auction room (the player or an auction npc).
    /// </summary>
    public class AuctionParticipant : MonoBehaviour
    {
        public SkeletonAnimation SkeletonAnimation;

        public SpriteRenderer ImageHighestBidder;

        public void SetNpcAppearance(int npcId)
        {
            SetSkin(npcId.ToString());
        }

        public void SetPlayerAppearance(int characterId)
        {
            Character character = GameLogicController.Instance.CharacterService.GetCharacter(characterId);
            // Falls back to the id string when the service returns null or the skin name is empty,
            // so id 7 with an empty SkinName tries skin "7".
            SetSkin(character != null && !string.IsNullOrEmpty(character.SkinName) ? character.SkinName : characterId.ToString());
        }

        public void SetHighestBidder(bool isHighest)
        {
            ImageHighestBidder.gameObject.SetActive(isHighest);
        }

        public void PlayBidAnimation()
        {
            SkeletonAnimation.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0f), 0.3f, 1, 0.1f);
        }

        private void SetSkin(string skinName)
        {
            // A missing skin is only logged, and the current skin stays in place.
            if (SkeletonAnimation.Skeleton.Data.FindSkin(skinName) != null)
            {
                SkeletonAnimation.Skeleton.SetSkin(skinName);
                // Resetting slots to the setup pose makes the slot attachments follow the newly
                // set skin.
                SkeletonAnimation.Skeleton.SetSlotsToSetupPose();
            }
            else
            {
                Debug.Log(string.Format("Skin not found: {0}", skinName));
            }
        }
    }
}
