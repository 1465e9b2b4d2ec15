/*
 * Data for one auctioneer line: the AuctionDialogType it plays for, its message text, and how it
 * is shown, with a countdown, timer, cooldown and font size.
 */
using System.Collections.Generic;

namespace LORVAFEN.Models
{
    public class AuctioneerDialogue
    {
        public AuctionDialogType AuctionDialogType
        {
            get;
            set;
        }

        /// <summary>
        /// A list, so one dialogue type can hold several message strings.
        /// </summary>
        public List<string> Message
        {
            get;
            set;
        }

        public bool IsCountdown
        {
            get;
            set;
        }

        public bool IsPlayerHighestBid
        {
            get;
            set;
        }

        public bool IsSold
        {
            get;
            set;
        }

        public bool ShowTimer
        {
            get;
            set;
        }

        public float CooldownTime
        {
            get;
            set;
        }

        public int FontSize
        {
            get;
            set;
        }
    }
}
