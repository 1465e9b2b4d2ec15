/*
 * Observable state of one auction in progress: participants, items, the player's inventory, events
 * and the running bid figures. The setters of the item index, highest bid, player spend, bid
 * amount, multiplier, state and player-highest flag raise PropertyChanged through
 * PropertyChangedExtensions, so bound views refresh. Plain auto-properties such as RemainTime,
 * TotalBids and HighestBidder change silently. CurrentItemIndex drives the current item: HasItem
 * checks the index against the item list, and CurrentItem reads the list at that index or returns
 * null past the end.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Melsatra.Utils;
using LORVAFEN.Controllers;

namespace LORVAFEN.Models
{
    public class UserMapAuction : IUserMapAuction, INotifyPropertyChanged
    {
        public UserMapAuction()
        {
        }

        /// <summary>
        /// Raised by the notifying setters with the property name passed as a literal string, so
        /// renaming a property without updating that string leaves listeners waiting for the old
        /// name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public int AuctionId
        {
            get;
            set;
        }

        public List<UserAuctionNpc> ParticipantList
        {
            get;
            set;
        }

        public List<UserAuctionItem> AuctionItemList
        {
            get;
            set;
        }

        public List<UserAuctionItem> PlayerInventory
        {
            get;
            set;
        }

        public List<UserAuctionEvent> EventList
        {
            get;
            set;
        }


        int _currentItemIndex;
        /// <summary>
        /// Setting the index raises a change event even when the value is unchanged. Moving past
        /// the last item makes HasItem false and CurrentItem null.
        /// </summary>
        public int CurrentItemIndex
        {
            get
            {
                return _currentItemIndex;
            }
            set
            {
                _currentItemIndex = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "CurrentItemIndex", PropertyChanged);
            }
        }

        long _highestBid;
        /// <summary>
        /// Raises a change event on every set with no equality check, unlike
        /// UserMuseumBlock.Position.
        /// </summary>
        public long HighestBid
        {
            get
            {
                return _highestBid;
            }
            set
            {
                _highestBid = value;
                
                PropertyChangedExtensions.RaisePropertyChanged(this, "HighestBid", PropertyChanged);
            }
        }

        long _PlayerSpendCoin;
        public long PlayerSpendCoin
        {
            get
            {
                return _PlayerSpendCoin;
            }
            set
            {
                _PlayerSpendCoin = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "PlayerSpendCoin", PropertyChanged);
            }
        }

        long _bidAmount;
        public long BidAmount
        {
            get
            {
                return _bidAmount;
            }
            set
            {
                _bidAmount = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "BidAmount", PropertyChanged);
            }
        }

        float _multiplier;
        public float Multiplier
        {
            get
            {
                return _multiplier;
            }
            set
            {
                _multiplier = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "Multiplier", PropertyChanged);
            }
        }

        AuctionState _state;
        public AuctionState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "State", PropertyChanged);
            }
        }

        /// <summary>
        /// Like TotalBids and HighestBidder, this raises no change event when set.
        /// </summary>
        public float RemainTime
        {
            get;
            set;

        }

        public int TotalBids
        {
            get;
            set;

        }

        public UserAuctionNpc HighestBidder
        {
            get;
            set;

        }

        bool _isPlayerHighestBid;
        public bool IsPlayerHighestBid
        {
            get
            {
                return _isPlayerHighestBid;
            }
            set
            {
                _isPlayerHighestBid = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "IsPlayerHighestBid", PropertyChanged);
            }
        }

        /// <summary>
        /// False when the list is null or the index has reached its count; for example, with three
        /// items, indexes 0 to 2 give true and 3 gives false.
        /// </summary>
        public bool HasItem
        {
            get
            {
                if (this.AuctionItemList == null)
                {
                    return false;
                }
                return this.CurrentItemIndex < this.AuctionItemList.Count;
            }
        }
        
        /// <summary>
        /// Returns the item at CurrentItemIndex, or null when HasItem is false, so callers must
        /// check for null once the list is exhausted.
        /// </summary>
        public UserAuctionItem CurrentItem
        {
            get
            {
                if (this.HasItem)
                {
                    return this.AuctionItemList[this.CurrentItemIndex];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// This explicit interface implementation returns the same item, typed as IUserAuctionItem
        /// for IUserMapAuction callers.
        /// </summary>
        IUserAuctionItem IUserMapAuction.CurrentItem
        {
            get
            {
                return CurrentItem;
            }
        }

        public long MaxAIBuyPrice
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike HasItem, this has no null guard and throws if AuctionItemList has not been
        /// assigned.
        /// </summary>
        public int TotalAuctionItemCount
        {
            get
            {
                return AuctionItemList.Count;
            }
        }

        public string AuctioneerPrefab
        {
            get;
            set;
        }

        public int PreviewCount
        {
            get;
            set;
        }

    }

}
