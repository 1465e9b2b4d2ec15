/*
 * Maps one row of the museum_upgrade_level table to plain properties with no logic. Each row holds
 * a level's amounts and costs.
 */
using Melsatra.Data;
using SQLite4Unity3d;
namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds some static metadata for upgrades.
    /// </summary>
    [Table("museum_upgrade_level")]
    public class MuseumUpgradeLevel : IDataAccessObject
    {
        [PrimaryKey]
        [Column("museum_upgrade_level_id")]
        public int MuseumUpgradeLevelId { get; set; }
        
        /// <summary>
        /// Holds the same column name as MuseumUpgrade's key, but nothing here joins the two.
        /// </summary>
        [Column("museum_upgrade_id")]
        public int MuseumUpgradeId { get; set; }
        
        [Column("level")]
        public int Level { get; set; }

        /// <summary>
        /// Each row keeps a long amount and a separate float amount. Which one is used is up to the
        /// code that reads it.
        /// </summary>
        [Column("amount")]
        public long Amount { get; set; }
        
        [Column("float_amount")]
        public float FloatAmount { get; set; }

        [Column("coin_cost")]
        public long CoinCost { get; set; }

        [Column("gem_cost")]
        public long GemCost { get; set; }
        
        [Column("param_1")]
        public long Param1 { get; set; }
    }
}
