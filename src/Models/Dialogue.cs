/*
 * Maps one dialogue row: the set it belongs to, its sequence within that set, a text key, a
 * character id, an animation name and an is-left-side flag. Rows that share a DialogueSetId are
 * told apart by Sequence.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("dialogue")]
    public class Dialogue : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("dialogue_id")]
        public int DialogueId { get; set; }

        [Column("dialogue_set_id")]
        public int DialogueSetId { get; set; }

        [Column("sequence")]
        public int Sequence { get; set; }

        [Column("text_key")]
        public string TextKey { get; set; }

        [Column("character_id")]
        public int CharacterId { get; set; }

        [Column("animation")]
        public string Animation { get; set; }

        [Column("is_left_side")]
        public bool IsLeftSide { get; set; }
    }
}
