/*
 * Records whether one invite reward tier has been claimed, keyed by the reward id. The invite
 * amount needed and the reward type and value come from the unstored FacebookInviteReward and read
 * 0 or null until it is attached.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
	[Table("user_facebook_invite_reward")]
	public class UserFacebookInviteReward : IDataAccessObject, IUserFacebookInviteReward
	{
		public UserFacebookInviteReward()
		{
		}

		[PrimaryKey]
		[Column("facebook_invite_reward_id")]
		public int FacebookInviteRewardId { get; set; }

		[Column("is_claimed")]
		public bool IsClaimed { get; set; }

		[Ignore]
		public FacebookInviteReward FacebookInviteReward { get; set; }

		public int InviteAmount
		{
			get
			{
				return this.FacebookInviteReward == null ? 0 : this.FacebookInviteReward.InviteAmount;
			}
		}

		public string RewardType
		{
			get
			{
				return this.FacebookInviteReward == null ? null : this.FacebookInviteReward.RewardType;
			}
		}

		public long RewardValue
		{
			get
			{
				return this.FacebookInviteReward == null ? 0 : this.FacebookInviteReward.RewardValue;
			}
		}
	}
}
