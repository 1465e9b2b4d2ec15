/*
 * Read-only auction entry: id, remaining time, linked request and event ids, icon, recovered and
 * complete flags, a long value with its level, and an unlock artifact count.
 */
namespace LORVAFEN.Models
{
    public interface IUserAuction
    {
        int AuctionId { get; }
        float RemainTime { get; }
        int RequestId { get; }
        int EventId { get; }
        string Icon { get; }
        bool IsRecovered { get; }
        long AuctionValue { get; }
        int AuctionValueLevel { get; }
        int UnlockArtifactCount { get; }
        bool IsAuctionComplete { get; }
    }
}
