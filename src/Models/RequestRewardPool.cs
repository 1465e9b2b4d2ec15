using Melsatra.Data;
using SQLite4Unity3d;
namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds all the request reward pools in the game.
    /// </summary>
    [Table("request_reward_pool")]
    public class RequestRewardPool : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("request_reward_pool_id")]
        public int RequestRewardPoolId { get; set; }

        /// <summary>
        /// Not the key: many rows can share one pool_id, so a pool holds several rewards.
        /// </summary>
        [Column("pool_id")]
        public int PoolId { get; set; }

        [Column("reward_type")]
        public string RewardType { get; set; }

        /// <summary>
        /// Long, so reward values above int range load intact.
        /// </summary>
        [Column("reward_value")]
        public long RewardValue { get; set; }
        
        [Column("weight")]
        public float Weight { get; set; }
    }
}
