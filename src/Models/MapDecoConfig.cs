using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds all the Map layout decorations that happens on each level
    /// </summary>
    [Table("map_deco_config")]
    public class MapDecoConfig : IDataAccessObject
    {
        /// <summary>
        /// SQLite assigns this on insert, so rows can be added without choosing an id.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        [Column("map_deco_config_id")]
        public int MapDecoConfigId { get; set; }

        [Column("layout")]
        public int Layout { get; set; }

        [Column("type")]
        public string Type { get; set; }

        [Column("decoration_id")]
        public int DecorationId { get; set; }
    }
}
