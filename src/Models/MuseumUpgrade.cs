/*
 * Maps one row of the museum_upgrade table to plain properties with no logic.
 */
using Melsatra.Data;
using SQLite4Unity3d;
namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds some static metadata for upgrades.
    /// </summary>
    [Table("museum_upgrade")]
    public class MuseumUpgrade : IDataAccessObject
    {
        /// <summary>
        /// No AutoIncrement, so ids come from the stored data.
        /// </summary>
        [PrimaryKey]
        [Column("museum_upgrade_id")]
        public int MuseumUpgradeId { get; set; }
        
        [Column("level")]
        public int Level { get;  set; }

        [Column("unlock_museum_level")]
        public int UnlockMuseumLevel { get; set; }

        [Column("sequence")]
        public int Sequence { get; set; }
    }
}
