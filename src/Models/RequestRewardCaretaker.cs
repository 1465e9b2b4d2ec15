using Melsatra.Data;
using SQLite4Unity3d;
namespace LORVAFEN.Models
{
    /// <summary>
    /// Some requests can reward Caretaker and the dialogue that requests it. 
    /// </summary>
    [Table("request_reward_caretaker")]
    public class RequestRewardCaretaker : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("request_reward_caretaker_id")]
        public int RequestRewardCaretakerId { get; set; }

        /// <summary>
        /// Loaded from the pool_id column, not a request_id column; the database column name
        /// decides what fills this.
        /// </summary>
        [Column("pool_id")]
        public int RequestId { get; set; }

        [Column("dialogue_id")]
        public int DialogueId { get; set; }

        [Column("reward_caretaker_id")]
        public int RewardCaretakerId { get; set; }
    }
}
