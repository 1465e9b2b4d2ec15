/*
 * Minimal contract giving an item a float Weight; IUserThief and IUserAuctionPoolItem both extend
 * it.
 */
namespace LORVAFEN.Controllers
{
    public interface IWeightedItem
    {
        float Weight { get; }
    }
}
