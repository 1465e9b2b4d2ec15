/*
 * Maps a caretaker_slot row: the slot's sequence, a type string, a long unlock cost and the museum
 * level tied to unlocking it.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("caretaker_slot")]
    public class CaretakerSlot : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("caretaker_slot_id")]
        public int CaretakerSlotId { get; set; }

        [Column("sequence")]
        public int Sequence { get; set; }

        [Column("type")]
        public string Type { get; set; }

        [Column("unlock_cost")]
        public long UnlockCost { get; set; }

        /// <summary>
        /// This column name is spelled in PascalCase, unlike the snake_case names around it.
        /// </summary>
        [Column("UnlockMuseumLevel")]
        public int UnlockMuseumLevel { get; set; }
    }
}
