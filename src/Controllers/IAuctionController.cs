/*
 * Contract for running one auction: starting, pausing, bidding, skipping and answering auction
 * events, while exposing its state and participants. Trigger properties with
 * INotifyPropertyChanged carry state changes, bid results and animation and quip cues.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface IAuctionController : INotifyPropertyChanged
    {
        bool IsPaused { get; }
        bool CanPlaceBid { get; }
        bool IsShowAuctionMap { get; }
        AuctioneerDialogue AuctioneerText { get; }
        IUserAuctionItem DisplayedAuctionItem { get; }
        List<UserAuctionNpc> ParticipantList { get; }
        UserAuctionNpc LastBidder { get; }
        AuctionState TriggerAuctionStateChanged { get; }
        BidResult TriggerUpdateBidResult { get; }
        int TriggerLoadPlayer { get; }
        string TriggerLoadAuctioneer { get; }
        string TriggerAuctioneerAnimation { get; }
        bool TriggerRaiseHammer { get; }
        int TriggerQuipBubble { get; }

        IUserMapAuction GetCurrentAuction();
        /// <summary>
        /// overrideList is optional, and null leaves the item list to the implementation;
        /// StartPreviewTutorialAuction takes the same pair of parameters.
        /// </summary>
        void StartAuction(int auctionId, List<UserAuctionItem> overrideList = null);
        void StartPreviewTutorialAuction(int auctionId, List<UserAuctionItem> overrideList = null);
        void FinishAuction();
        void SetPause(bool isPaused);
        void ShowAuctionMap();
        void HideAuctionMap();
        void OnAuctionStartClicked();
        void OnBidClicked();
        void OnSkipClicked();
        /// <summary>
        /// isAccept carries the player's choice on an auction event, and OnEventFinished's flag
        /// tells whether the player leaves the auction.
        /// </summary>
        void OnEventChoiceClicked(bool isAccept);
        void OnEventFinished(bool isLeaveAuction);
    }
}
