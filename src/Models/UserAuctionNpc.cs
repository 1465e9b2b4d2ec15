/*
 * Runtime state of one NPC bidder in an auction. It pairs the NPC's AuctionNpc definition with
 * per-auction values: remaining balance, want and cunning chances, bid and cunning counters,
 * give-up and want flags, decisiveness and its bonus, an appearance id and quip flags. It has no
 * logic, so values stay at their type defaults until a caller fills them.
 */
using Melsatra.Utils;
using UnityEngine;

namespace LORVAFEN.Models
{
    public class UserAuctionNpc
    {
        public UserAuctionNpc()
        {
        }

        public AuctionNpc AuctionNpc
        {
            get;
            set;
        }

        public long RemainingBalance
        {
            get;
            set;
        }

        // 在你當前物品下，這個NPC想要的機率
        // 再trendMatch時，可能會改變
        public float ItemWantChance
        {
            get;
            set;
        }

        public float CunningBidChance
        {
            get;
            set;
        }

        public int CunningCount
        {
            get;
            set;
        }

        public bool IsGiveUp
        {
            get;
            set;
        }

        public bool IsWant
        {
            get;
            set;
        }

        //design time settings
        public int Decisiveness
        {
            get;
            set;
        }

        /// <summary>
        /// Starts null, so it must be assigned before anything indexes into it.
        /// </summary>
        public bool[] WantItemArray
        {
            get;
            set;
        }

        public int BidCount
        {
            get;
            set;
        }

        /// <summary>
        /// A float with no bounds enforced here; nothing in this class limits it to any range.
        /// </summary>
        public float MaxBuyPercent
        {
            get;
            set;
        }

        public int AppearanceId
        {
            get;
            set;
        }

        public bool IsQuip
        {
            get;
            set;
        }

        public bool IsQuipReal
        {
            get;
            set;
        }

        public int BonusDecisiveness
        {
            get;
            set;
        }
    }
}
