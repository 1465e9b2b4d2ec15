/*
 * Maps a decoration_type row holding a type string, an integer parent type and a customizable
 * flag.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("decoration_type")]
    public class DecorationType : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("decoration_type_id")]
        public int DecorationTypeId { get; set; }

        [Column("type")]
        public string Type { get; set; }

        [Column("parent_type")]
        public int ParentType { get; set; }

        [Column("customizable")]
        public bool Customizable { get; set; }
    }
}
