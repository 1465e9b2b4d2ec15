/*
 * Maps a gacha_duplicate row that ties a long cash amount to a rarity. Nothing here keeps rarities
 * unique across rows.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("gacha_duplicate")]
    public class GachaDuplicate : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("gacha_duplicate_id")]
        public int GachaDuplicateId { get; set; }

        [Column("rarity")]
        public int Rarity { get; set; }

        [Column("cash_amount")]
        public long CashAmount { get; set; }
    }
}
