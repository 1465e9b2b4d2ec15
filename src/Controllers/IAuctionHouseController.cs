/*
 * Contract for the auction house: listing, entering and completing auctions, discovering
 * artifacts, shortening cooldowns, and generating auction items and details.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface IAuctionHouseController : INotifyPropertyChanged
    {
        int TicketCost { get; }
        int TriggerAuctionEntered { get; }

        List<IUserAuction> GetUserAuctionList();
        Dictionary<int, List<ICollectable>> GetUserAuctionPoolData(int auctionId);
        bool IsAuctionComplete(int auctionId);
        void EnterAuction(int auctionId);
        /// <summary>
        /// A null overrideIsFakeValue leaves the fake flag to the implementation, while true or
        /// false sets it directly.
        /// </summary>
        UserAuctionItem GenerateUserAuctionItem(int artifactId, long auctionPrice, bool? overrideIsFakeValue = null);
        UserMapAuction GenerateAuctionDetails(int auctionId, List<UserAuctionItem> overrideList = null);
        void CompleteAuction(int auctionId);
        void DiscoverArtifact(int auctionId, int artifactId);
        void RushAuctionCooldown(int auctionId, float reduceTime);
    }
}
