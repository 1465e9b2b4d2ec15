/*
 * Read-only starter pack offer: store id, remaining time as a double, purchased flag, bundle
 * detail, float cost and float bundle value.
 */
namespace LORVAFEN.Models
{
    public interface IStarterPack
    {
        int IapStoreId { get; }
        double RemainTime { get; }
        bool Purchased { get; }
        BundleDetail BundleDetail { get; }
        float PurchaseCost { get; }
        float BundleValue { get; }
    }
}
