/*
 * Declares what an auction entry view exposes: a ticket cost and two click handlers.
 */
using LORVAFEN.Models;

namespace LORVAFEN.Views
{
    public interface IAuctionEntryView
    {
        int TicketCost { get; }

        void OnAuctionInfoClicked(int auctionId);
        void OnEnterAuctionClicked(IUserAuction userAuction);
    }
}
