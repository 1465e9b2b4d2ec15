/*
 * Stores one challenge page's finished and new flags in user_challenge_page. Page number, reward,
 * unlock count and targets come from the unstored ChallengePage and read 0 or null until it is
 * attached.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
	[Table("user_challenge_page")]
	public class UserChallengePage : IDataAccessObject, IUserChallengePage
	{
		public UserChallengePage()
		{
		}

		[PrimaryKey]
		[Column("challenge_page_id")]
		public int ChallengePageId { get; set; }

		[Column("is_finished")]
		public bool IsFinished { get; set; }

		[Column("is_new")]
		public bool IsNew { get; set; }

		[Ignore]
		public ChallengePage ChallengePage { get; set; }

		public int Page
		{
			get
			{
				return this.ChallengePage == null ? 0 : this.ChallengePage.Page;
			}
		}

		public string RewardType
		{
			get
			{
				return this.ChallengePage == null ? null : this.ChallengePage.RewardType;
			}
		}

		public long RewardValue
		{
			get
			{
				return this.ChallengePage == null ? 0 : this.ChallengePage.RewardValue;
			}
		}

		public int UnlockArtifactCount
		{
			get
			{
				return this.ChallengePage == null ? 0 : this.ChallengePage.UnlockArtifactCount;
			}
		}

		/// <summary>
		/// Reads 0 when either the page or its target list is missing, so a loop over GetTarget up
		/// to this count runs no times in both cases.
		/// </summary>
		public int TargetCount
		{
			get
			{
				return this.ChallengePage == null || this.ChallengePage.TargetList == null ? 0 : this.ChallengePage.TargetList.Count;
			}
		}

		/// <summary>
		/// Delegates to ChallengePage.GetTarget; with the page unset it returns null for any index.
		/// </summary>
		public ChallengePageTarget GetTarget(int index)
		{
			return this.ChallengePage == null ? null : this.ChallengePage.GetTarget(index);
		}
	}
}
