/*
 * Maps a decoration row: type, prefab and parameter strings, an X, Y, Z position, two trend tags,
 * a cost in a named currency, a parent id, a default flag, a tap cooldown, an icon and theme
 * music.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("decoration")]
    public class Decoration : IDataAccessObject
    {
        /// <summary>
        /// The primary key has no AutoIncrement, so each id comes from the data itself and any
        /// insert must supply a distinct value.
        /// </summary>
        [PrimaryKey]
        [Column("decoration_id")]
        public int DecorationId { get; set; }

        [Column("type")]
        public string Type { get; set; }

        [Column("prefab")]
        public string Prefab { get; set; }

        [Column("param")]
        public string Param { get; set; }

        [Column("x")]
        public float X { get; set; }

        [Column("y")]
        public float Y { get; set; }

        [Column("z")]
        public float Z { get; set; }

        [Column("trend_1")]
        public string Trend1 { get; set; }

        [Column("trend_2")]
        public string Trend2 { get; set; }

        [Column("cost_currency")]
        public string CostCurrency { get; set; }

        [Column("cost")]
        public long Cost { get; set; }

        [Column("parent_id")]
        public int ParentId { get; set; }

        [Column("is_default")]
        public bool IsDefault { get; set; }

        [Column("tap_cooldown_time")]
        public float TapCooldownTime { get; set; }

        [Column("icon")]
        public string Icon { get; set; }

        [Column("theme_music")]
        public string ThemeMusic { get; set; }
    }
}
