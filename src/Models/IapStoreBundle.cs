/*
 * Maps an iap_store_bundle row: one item of a bundle, tied to a store product through IapStoreId,
 * with its own product type, amount, scale factor, frame style and icon.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("iap_store_bundle")]
    public class IapStoreBundle : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("iap_store_bundle_id")]
        public int IapStoreBundleId { get; set; }

        [Column("iap_store_id")]
        public int IapStoreId { get; set; }

        [Column("product_type")]
        public string ProductType { get; set; }

        [Column("amount")]
        public long Amount { get; set; }

        [Column("scale_factor")]
        public int ScaleFactor { get; set; }

        [Column("frame_style")]
        public string FrameStyle { get; set; }

        [Column("icon")]
        public string Icon { get; set; }

        /// <summary>
        /// As in IapStore, Ignore leaves this out of the table, so it starts at 0 on each loaded
        /// row.
        /// </summary>
        [Ignore]
        public long ActualAmount { get; set; }
    }
}
