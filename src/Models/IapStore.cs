/*
 * Maps an iap_store product row and adds helpers on top of it. The purchase-type and product-type
 * checks compare the stored strings, and a bundle detail object is created lazily for bundle
 * products. ActualAmount is excluded from the table and lives only in memory.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("iap_store")]
    public class IapStore : IDataAccessObject, IIapStore
    {
        [PrimaryKey]
        [Column("iap_store_id")]
        public int IapStoreId { get; set; }

        [Column("sequence")]
        public int Sequence { get; set; }

        [Column("is_store_display")]
        public bool IsStoreDisplay { get; set; }

        [Column("icon")]
        public string Icon { get; set; }

        [Column("product_type")]
        public string ProductType { get; set; }

        [Column("amount")]
        public long Amount { get; set; }

        [Column("scale_factor")]
        public int ScaleFactor { get; set; }

        [Column("sku")]
        public string Sku { get; set; }

        [Column("purchase_type")]
        public string PurchaseType { get; set; }

        [Column("purchase_cost")]
        public float PurchaseCost { get; set; }

        [Column("is_enable")]
        public bool IsEnable { get; set; }

        [Column("bundle_duration")]
        public float BundleDuration { get; set; }

        [Column("bundle_value")]
        public float BundleValue { get; set; }

        [Column("flag_type")]
        public string FlagType { get; set; }

        [Column("frame_style")]
        public string FrameStyle { get; set; }

        [Column("is_non_consumable")]
        public bool IsNonConsumable { get; set; }

        [Column("original_cost")]
        public float OriginalCost { get; set; }

        [Column("starter_pack_order")]
        public int StarterPackOrder { get; set; }

        [Column("discount_reference_product_sku")]
        public string DiscountReferenceProductSku { get; set; }

        /// <summary>
        /// Ignore keeps this property out of every read and write, so it is 0 on each loaded row
        /// until code assigns it.
        /// </summary>
        [Ignore]
        public long ActualAmount { get; set; }

        private BundleDetail _bundleDetail;

        /// <summary>
        /// Returns null for rows that are not bundles. For a bundle, the first read builds an empty
        /// BundleDetail and every later read returns that same instance; filling it is left to
        /// callers. If ProductType later changes away from Bundle, the cached object is still
        /// returned.
        /// </summary>
        public BundleDetail BundleDetail
        {
            get
            {
                if (IsBundle() && _bundleDetail == null)
                {
                    _bundleDetail = new BundleDetail();
                }
                return _bundleDetail;
            }
        }

        /// <summary>
        /// The match is exact and case-sensitive, so a null or differently cased PurchaseType gives
        /// false. A row can be neither IAP nor Gem.
        /// </summary>
        public bool IsIapPurchase()
        {
            return PurchaseType == "IAP";
        }
        
        public bool IsGemPurchase()
        {
            return PurchaseType == "Gem";
        }

        public bool IsBundle()
        {
            return ProductType == "Bundle";
        }
    }
}
