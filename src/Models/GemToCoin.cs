/*
 * Maps a gem_to_coin row keyed by artifact count, so each count appears at most once, with a coin
 * unit and the gems paid per unit.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("gem_to_coin")]
    public class GemToCoin : IDataAccessObject
    {
        [PrimaryKey]
        [Column("artifact_count")]
        public int ArtifactCount { get; set; }

        [Column("coin_unit")]
        public long CoinUnit { get; set; }

        [Column("gems_per_coin_unit")]
        public int GemsPerCoinUnit { get; set; }
    }
}
