/*
 * Stores a player's auction row in the user_auction table, keyed by auction id, with remaining
 * time and progress flags. Properties marked Ignore are not stored; Auction is attached after
 * loading, and the read-only pass-through properties read from it, falling back to 0 or null while
 * it is unset.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
	[Table("user_auction")]
	public class UserAuction : IDataAccessObject, IUserAuction
	{
		public UserAuction()
		{
		}

		[PrimaryKey]
		[Column("auction_id")]
		public int AuctionId { get; set; }

		[Column("remain_time")]
		public float RemainTime { get; set; }

		[Column("in_progress")]
		public bool InProgress { get; set; }

		[Column("is_notified")]
		public bool IsNotified { get; set; }

		[Column("is_recovered")]
		public bool IsRecovered { get; set; }

		[Ignore]
		public Auction Auction { get; set; }

		/// <summary>
		/// Not a column, so it is 0 again after every load and must be filled in anew.
		/// </summary>
		[Ignore]
		public long AuctionValue { get; set; }

		[Ignore]
		public bool IsAuctionComplete { get; set; }

		public int RequestId
		{
			get
			{
				return this.Auction == null ? 0 : this.Auction.RequestId;
			}
		}

		public int EventId
		{
			get
			{
				return this.Auction == null ? 0 : this.Auction.EventId;
			}
		}

		public string Icon
		{
			get
			{
				return this.Auction == null ? null : this.Auction.Icon;
			}
		}

		public int AuctionValueLevel
		{
			get
			{
				return this.Auction == null ? 0 : this.Auction.AuctionValueLevel;
			}
		}

		public int UnlockArtifactCount
		{
			get
			{
				return this.Auction == null ? 0 : this.Auction.UnlockArtifactCount;
			}
		}
	}
}
