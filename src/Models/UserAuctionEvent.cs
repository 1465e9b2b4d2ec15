/*
 * Holds one auction event at runtime: its AuctionEvent definition, its outcomes grouped by outcome
 * type, and mutable result fields such as the slot index, success, the player's acceptance and
 * outcome, an amount and a currency type. The definition and outcome groups are fixed at
 * construction, and the rest is filled in by callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORVAFEN.Models
{
    public class UserAuctionEvent
    {
        public UserAuctionEvent(AuctionEvent auctionEvent, List<AuctionEventOutcome> outcomeList)
        {
            this.AuctionEvent = auctionEvent;
            // Groups outcomes by OutcomeType into lists; for example, three outcomes typed A, B
            // and A give keys A and B with two entries and one entry. A null list throws here.
            this.OutcomeDict = outcomeList.GroupBy(x => x.OutcomeType).ToDictionary(x => x.Key, x => x.ToList());
        }
        public AuctionEvent AuctionEvent
        {
            get;
            protected set;
        }

        public Dictionary<string, List<AuctionEventOutcome>> OutcomeDict
        {
            get;
            protected set;
        }

        public int EventSlotIndex {
            get;
            set;
        }

        public bool IsSuccess
        {
            get;
            set;
        }

        public bool IsPlayerAccept
        {
            get;
            set;
        }

        public string PlayerOutcome {
            get;
            set;
        }

        // 離開拍賣會的觸發
        public bool IsLeaveAuction {
            get;
            set;
        }

        public Nullable<bool> NextItemIsFake
        {
            get;
            set;
        }

        public long Amount
        {
            get;
            set;
        }

        public string CurrencyType
        {
            get;
            set;
        }
    }
}
