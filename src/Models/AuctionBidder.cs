/*
 * Plain mutable record of one auction bidder. It holds a type string, a want chance, a cunning
 * counter and a give-up flag, and has no logic of its own.
 */
using System;

namespace LORVAFEN.Models
{
    public class AuctionBidder
    {
        public AuctionBidder()
        {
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

        public int ItemWantChance
        {
            get;
            set;
        }

        public string Type
        {
            get;
            set;
        }
    }
}
