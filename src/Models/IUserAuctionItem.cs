/*
 * Read-only item offered in an auction: type, long item, market and purchase values, prefab and
 * icon, two trends, and an IsFake flag with an integer FakePattern.
 */
namespace LORVAFEN.Models
{
    public interface IUserAuctionItem
    {
        string AuctionItemType { get; }
        long AuctionItemValue { get; }
        long MarketValue { get; }
        string Prefab { get; }
        string Icon { get; }
        bool IsFake { get; }
        long PurchasePrice { get; }
        string Trend1 { get; }
        string Trend2 { get; }
        int FakePattern { get; }
    }
}
