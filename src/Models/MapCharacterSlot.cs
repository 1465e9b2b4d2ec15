/*
 * Maps one row of the map_character_slot table to a property bag with no logic. SQLite4Unity3d
 * fills each property from the column named in its attribute.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds all the Map character slots
    /// </summary>
    [Table("map_character_slot")]
    public class MapCharacterSlot : IDataAccessObject
    {
        /// <summary>
        /// No AutoIncrement, so the id comes from the stored data.
        /// </summary>
        [PrimaryKey]
        [Column("map_character_slot_id")]
        public int MapCharacterSlotId { get; set; }

        [Column("x")]
        public float X { get; set; }

        [Column("y")]
        public float Y { get; set; }

        [Column("character_id")]
        public int CharacterId { get; set; }

        [Column("animation")]
        public string Animation { get; set; }

        [Column("block_id")]
        public int BlockId { get; set; }

        /// <summary>
        /// sqlite-net stores bool columns such as this one as integers 0 or 1.
        /// </summary>
        [Column("is_left")]
        public bool IsLeft { get; set; }

        [Column("type")]
        public string Type { get; set; }

        [Column("is_walking")]
        public bool IsWalking { get; set; }

        [Column("is_back_facing")]
        public bool IsBackFacing { get; set; }
    }
}
