/*
 * Lists the bid kinds; only the two Double variants show the extra icon in AuctionBidBubble.
 */
namespace LORVAFEN.Models
{
    public enum BidType
    {
        Want,
        DoubleWant,
        Cunning,
        DoubleCunning,
        Cheat
    }
}
