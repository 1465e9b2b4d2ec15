/*
 * Mutable record for one auction item, exposed through IUserAuctionItem. It groups value and price
 * fields, display asset names, a fake flag with its pattern, two trend strings with a match flag,
 * and bidding settings such as the default want chance and a cap on NPC bids. It has no logic, so
 * each field stays at its default (zero, false or null) until a caller sets it.
 */
using Melsatra.Utils;
using UnityEngine;

namespace LORVAFEN.Models
{
    public class UserAuctionItem : IUserAuctionItem
    {
        public UserAuctionItem()
        {
        }

        public string AuctionItemType {
            get;
            set;
        }

        public long AuctionItemValue {
            get;
            set;
        }

        public long MarketValue {
            get;
            set;
        }

        public string Prefab {
            get;
            set;
        }

        public string Icon {
            get;
            set;
        }

        public long BidAmount {
            get;
            set;
        }

        public float DefaultWantChance {
            get;
            set;
        }

        public bool IsFake {
            get;
            set;
        }

        public bool IsTrendMatch {
            get;
            set;
        }

        public long PurchasePrice {
            get;
            set;
        }

        public string Trend1
        {
            get;
            set;
        }

        public string Trend2
        {
            get;
            set;
        }

        public int MaxNpcBidCount {
            get;
            set;
        }

        public int FakePattern {
            get;
            set;
        }

    }

}
