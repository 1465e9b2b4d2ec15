/*
 * Shows a bid's text, plus an extra icon only for the DoubleWant and DoubleCunning bid types.
 */
using LORVAFEN.Models;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class AuctionBidBubble : MonoBehaviour
    {
        public Text TextBid;
        public GameObject DoubleBidIcon;

        public void Set(BidType bidType, string text)
        {
            TextBid.text = text;
            DoubleBidIcon.SetActive(bidType == BidType.DoubleWant || bidType == BidType.DoubleCunning);
        }
    }
}
