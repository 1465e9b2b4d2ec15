/*
 * Auction pool entry combining ICollectable display state and an IWeightedItem weight with its
 * auction id, unlock level and long price.
 */
using LORVAFEN.Controllers;

namespace LORVAFEN.Models
{
    public interface IUserAuctionPoolItem : ICollectable, IWeightedItem
    {
        int AuctionId { get; }
        int UnlockMuseumLevel { get; }
        long AuctionPrice { get; }
    }
}
