/*
 * Maps one row of the request_requirement table to plain properties with no logic.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds the unlock requirements of the requests
    /// </summary>
    [Table("request_requirement")]
    public class RequestRequirement : IDataAccessObject
    {
        /// <summary>
        /// AutoIncrement lets SQLite4Unity3d take the key from the database on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        [Column("request_requirement_id")]
        public int RequestRequirementId { get; set; }
        
        [Column("request_id")]
        public int RequestId { get; set; }
        
        [Column("prev_request_id")]
        public int PrevRequestId { get; set; }
 
        [Column("unlock_museum_level")]
        public int UnlockMuseumLevel { get; set; }
    }
}
