/*
 * Observable auction lookup: the AuctionConfig, the current museum level, and auctions, their
 * detail lists and NPCs by id.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IAuctionService : INotifyPropertyChanged
    {
        AuctionConfig AuctionConfig { get; }
        int CurrentMuseumLevel { get; }
        Auction GetAuction(int auctionId);
        List<AuctionDetail> GetAuctionDetailList(int auctionId);
        AuctionNpc GetAuctionNpc(int auctionNpcId);
    }
}
