/*
 * One bid an auction NPC may make: who bids, the bid type and amount, with a remaining time and a
 * decisiveness value.
 */
namespace LORVAFEN.Models
{
    public class BidAttempt
    {
        public UserAuctionNpc Bidder
        {
            get;
            set;
        }

        public float RemainTime
        {
            get;
            set;
        }

        public BidType Type
        {
            get;
            set;
        }

        public long Amount
        {
            get;
            set;
        }

        public int Decisiveness
        {
            get;
            set;
        }
    }
}
