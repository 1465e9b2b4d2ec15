using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds the custom positions of the Map slots
    /// </summary>
    [Table("map_slot_config")]
    public class MapSlotConfig : IDataAccessObject
    {
        /// <summary>
        /// The key is auto-incremented, so rows are matched by SlotName rather than by id.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        [Column("map_slot_config_id")]
        public int MapSlotConfigId { get; set; }

        [Column("slot_name")]
        public string SlotName { get; set; }

        /// <summary>
        /// X, Y and Z become the CustomPosition of a map slot in MuseumBlock.LoadJson.
        /// </summary>
        [Column("x")]
        public float X { get; set; }
        
        [Column("y")]
        public float Y { get; set; }
        
        [Column("z")]
        public float Z { get; set; }
    }
}
