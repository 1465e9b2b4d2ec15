using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds all the necessary data for an Npc.
    /// </summary>
    [Table("npc")]
    public class Npc : IDataAccessObject
    {
        /// <summary>
        /// Not auto-incremented; each npc id comes from the data and must be unique.
        /// </summary>
        [PrimaryKey]
        [Column("npc_id")]
        public int NpcId { get; set; }

        [Column("character_id")]
        public int CharacterId { get; set; }

        [Column("unlock_museum_id")]
        public int UnlockMuseumId { get; set; }
        
        [Column("unlock_request_id")]
        public int UnlockRequestId { get; set; }
    }
}
