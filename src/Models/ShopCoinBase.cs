using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds the base coin amounts of the shop.
    /// </summary>
    [Table("shop_coin_base")]
    public class ShopCoinBase : IDataAccessObject
    {
        /// <summary>
        /// SQLite assigns this on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        [Column("shop_coin_base_id")]
        public int ShopCoinBaseId { get; set; }

        [Column("unlock_artifact_count")]
        public int UnlockArtifactCount { get; set; }

        /// <summary>
        /// Long, so coin amounts above int range load intact.
        /// </summary>
        [Column("amount")]
        public long Amount { get; set; }
    }
}
