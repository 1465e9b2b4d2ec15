namespace LORVAFEN.Models
{
    // The bidding lines are compared by order: a new bid (NewBid) starts the Bid1, Bid2, Bid3 countdown again.
    public enum AuctionDialogType
    {
        /// <summary>
        /// None is value zero, so an unset dialog type reads as None.
        /// </summary>
        None,
        Intro1,
        QuipBegin,
        QuipEnd,
        NewBid,
        Bid1,
        NoBid1,
        Bid2,
        NoBid2,
        Bid3,
        NoBid3,
        Sold,
        NotSold,
        Skip,
        ShowResult
    }
}
