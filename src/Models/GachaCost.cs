/*
 * Maps a gacha_cost row that gives the base price for drawing a given count from the gacha named
 * by GachaId. One gacha can therefore have several rows, each with a different count.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("gacha_cost")]
    public class GachaCost : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("gacha_cost_id")]
        public int GachaCostId { get; set; }

        [Column("gacha_id")]
        public int GachaId { get; set; }

        [Column("gacha_count")]
        public int GachaCount { get; set; }

        [Column("base_price")]
        public long BasePrice { get; set; }
    }
}
