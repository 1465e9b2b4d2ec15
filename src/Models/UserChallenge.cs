/*
 * Stores a challenge's finished and new flags in user_challenge, keyed by challenge id. Page count
 * and final reward come from the unstored Challenge and read 0 or null until it is attached.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
	[Table("user_challenge")]
	public class UserChallenge : IDataAccessObject, IUserChallenge
	{
		public UserChallenge()
		{
		}

		[PrimaryKey]
		[Column("challenge_id")]
		public int ChallengeId { get; set; }

		[Column("is_finished")]
		public bool IsFinished { get; set; }

		[Column("is_new")]
		public bool IsNew { get; set; }

		[Ignore]
		public Challenge Challenge { get; set; }

		public int PageCount
		{
			get
			{
				return this.Challenge == null ? 0 : this.Challenge.PageCount;
			}
		}

		public string FinalRewardType
		{
			get
			{
				return this.Challenge == null ? null : this.Challenge.FinalRewardType;
			}
		}

		public long FinalRewardValue
		{
			get
			{
				return this.Challenge == null ? 0 : this.Challenge.FinalRewardValue;
			}
		}
	}
}
