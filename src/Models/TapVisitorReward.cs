using Melsatra.Data;
using SQLite4Unity3d;
namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds all the tap visitor reward pools in the game.
    /// </summary>
    [Table("tap_visitor_reward")]
    public class TapVisitorReward : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("tap_visitor_reward_id")]
        public int TapVisitorRewardId { get; set; }

        [Column("reward_type")]
        public string RewardType { get; set; }

        /// <summary>
        /// Long, so reward values above int range load intact.
        /// </summary>
        [Column("reward_value")]
        public long RewardValue { get; set; }
        
        /// <summary>
        /// Stored as a float, so fractional weights are allowed.
        /// </summary>
        [Column("weight")]
        public float Weight { get; set; }
        
        [Column("rarity")]
        public int Rarity { get; set; }
    }
}
