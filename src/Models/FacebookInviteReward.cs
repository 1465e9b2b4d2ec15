/*
 * Maps a facebook_invite_reward row that pairs an invite count with a reward type string and a
 * long reward value. The database assigns the id on insert.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("facebook_invite_reward")]
    public class FacebookInviteReward : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("facebook_invite_reward_id")]
        public int FacebookInviteRewardId { get; set; }

        [Column("invite_amount")]
        public int InviteAmount { get; set; }

        [Column("reward_type")]
        public string RewardType { get; set; }

        [Column("reward_value")]
        public long RewardValue { get; set; }
    }
}
