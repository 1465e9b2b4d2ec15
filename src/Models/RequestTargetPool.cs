using Melsatra.Data;
using SQLite4Unity3d;
namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds all the request target pools in the game.
    /// </summary>
    [Table("request_target_pool")]
    public class RequestTargetPool : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("request_target_pool_id")]
        public int RequestTargetPoolId { get; set; }

        /// <summary>
        /// Not the key: many rows can share one pool_id, so a pool holds several targets.
        /// </summary>
        [Column("pool_id")]
        public int PoolId { get; set; }

        [Column("target_type")]
        public string TargetType { get; set; }

        /// <summary>
        /// Long, so target values above int range load intact.
        /// </summary>
        [Column("target_value")]
        public long TargetValue { get; set; }
        
        [Column("weight")]
        public float Weight { get; set; }
    }
}
