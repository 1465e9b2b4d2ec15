/*
 * Read-only store entry for in-app purchases: id, SKU, a long amount, purchase and product types,
 * ordering, icon, flag and frame style, a float cost and bundle duration, enable and display
 * flags, and bundle details. IsBundle and IsIapPurchase are methods, unlike the other members,
 * which are all properties.
 */
namespace LORVAFEN.Models
{
    public interface IIapStore
    {
        int IapStoreId { get; }
        string Sku { get; }
        long ActualAmount { get; }
        string PurchaseType { get; }
        string ProductType { get; }
        int Sequence { get; }
        string Icon { get; }
        string FlagType { get; }
        float PurchaseCost { get; }
        float BundleDuration { get; }
        bool IsEnable { get; }
        bool IsStoreDisplay { get; }
        string FrameStyle { get; }
        bool IsNonConsumable { get; }
        bool IsBundle();
        bool IsIapPurchase();

        BundleDetail BundleDetail { get; }
        int StarterPackOrder { get; }
    }
}
