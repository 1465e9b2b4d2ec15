/*
 * Shows one invite milestone. Once it is claimed, UpdateState swaps the number for the claimed
 * text and icon. UpdateState does not use InviteNumber.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class FacebookInviteMilestoneCell : MonoBehaviour
    {
        public int InviteNumber;
        public Text TextNumber;
        public Text TextClaimed;
        public Image ImageClaimedIcon;

        public void UpdateState(bool isClaimed)
        {
            TextNumber.gameObject.SetActive(!isClaimed);
            TextClaimed.gameObject.SetActive(isClaimed);
            ImageClaimedIcon.gameObject.SetActive(isClaimed);
        }
    }
}
