/*
 * Observable auction house contract: settable int triggers, the maximum auction count, refresh and
 * rush-video times, the user auction list and a dictionary of auctions by id. It also looks up
 * pool items, details, NPCs, event chances, events, outcomes and rigging per auction.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IAuctionHouseService : INotifyPropertyChanged
    {
        /// <summary>
        /// These two trigger ints are the only settable members.
        /// </summary>
        int TriggerAuctionEnterable { get; set; }
        int TriggerCompleteAuction { get; set; }
        int MaxAuctionCount { get; }
        float AuctionRefreshTime { get; }
        float RushVideoReduceTime { get; }
        List<UserAuction> UserAuctionList { get; }
        Dictionary<int, Auction> AuctionDictionary { get; }
        /// <summary>
        /// GetAuction, GetAuctionDetailList and GetAuctionNpc match the signatures in
        /// IAuctionService exactly, so one class can implement both interfaces with the same
        /// methods.
        /// </summary>
        Auction GetAuction(int auctionId);
        UserAuctionPoolItem GetUserAuctionPoolItem(int auctionId, int artifactId);
        List<UserAuctionPoolItem> GetAuctionPoolItemList(int auctionId);
        List<AuctionDetail> GetAuctionDetailList(int auctionId);
        AuctionNpc GetAuctionNpc(int auctionNpcId);
        List<AuctionEventChance> GetAuctionEventChanceList(int auctionId);
        AuctionEvent GetAuctionEvent(int auctionEventId);
        List<AuctionEventOutcome> GetAuctionEventOutcomes(int auctionEventId);
        List<AuctionRigging> GetAuctionRiggingList(int auctionId);
        UserAuctionRigging GetUserAuctionRigging(int auctionId);
    }
}
