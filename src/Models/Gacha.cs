/*
 * Maps a gacha row: its currency type, six per-rarity weights, an event id, a gacha type string
 * and a free-draw cooldown time. The id is not auto-incremented.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("gacha")]
    public class Gacha : IDataAccessObject
    {
        [PrimaryKey]
        [Column("gacha_id")]
        public int GachaId { get; set; }

        [Column("currency_type")]
        public string CurrencyType { get; set; }

        /// <summary>
        /// There is one float weight for each rarity from 1 to 6, held in six fixed columns.
        /// Nothing here bounds the weights or makes them sum to a set total, and adding a rarity
        /// would mean adding a column.
        /// </summary>
        [Column("weight_rarity_1")]
        public float WeightRarity1 { get; set; }

        [Column("weight_rarity_2")]
        public float WeightRarity2 { get; set; }

        [Column("weight_rarity_3")]
        public float WeightRarity3 { get; set; }

        [Column("weight_rarity_4")]
        public float WeightRarity4 { get; set; }

        [Column("weight_rarity_5")]
        public float WeightRarity5 { get; set; }

        [Column("weight_rarity_6")]
        public float WeightRarity6 { get; set; }

        [Column("event_id")]
        public int EventId { get; set; }

        [Column("gacha_type")]
        public string GachaType { get; set; }

        [Column("free_gacha_cooldown_time")]
        public float FreeGachaCooldownTime { get; set; }
    }
}
