/*
 * Observable live auction state: index of the current item out of TotalAuctionItemCount, highest
 * bid, coins spent, bid amount and multiplier, AuctionState, remaining time, whether the player
 * leads, the current IUserAuctionItem and the NPC participants.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Controllers;

namespace LORVAFEN.Models
{
    public interface IUserMapAuction : INotifyPropertyChanged
    {
        int CurrentItemIndex { get; }
        long HighestBid { get; }
        long PlayerSpendCoin { get; }
        long BidAmount { get; }
        float Multiplier { get; }
        AuctionState State { get; }
        float RemainTime { get; }
        bool IsPlayerHighestBid { get; }
        IUserAuctionItem CurrentItem { get; }
        List<UserAuctionNpc> ParticipantList { get; }
        int TotalAuctionItemCount { get; }
        /// <summary>
        /// PreviewCount is the only settable member, so callers change it directly; everything else
        /// is read-only.
        /// </summary>
        int PreviewCount { get; set; }
    }
}
