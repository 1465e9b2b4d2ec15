/*
 * Stores one artifact in an auction's pool as a row of user_auction_pool_item, with a discovered
 * flag. Two unstored references supply the rest: UserArtifact feeds the ownership, icon and trend
 * properties, and AuctionPoolItem feeds the unlock level and weight. Each pass-through returns
 * false, null or 0 while its reference is unset.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
	[Table("user_auction_pool_item")]
	public class UserAuctionPoolItem : IDataAccessObject, IUserAuctionPoolItem
	{
		public UserAuctionPoolItem()
		{
		}

		/// <summary>
		/// Marked AutoIncrement, so the database assigns this id when the row is inserted.
		/// </summary>
		[PrimaryKey]
		[AutoIncrement]
		[Column("user_auction_pool_item_id")]
		public int UserAuctionPoolItemId { get; set; }

		[Column("auction_id")]
		public int AuctionId { get; set; }

		[Column("artifact_id")]
		public int ArtifactId { get; set; }

		[Column("is_discovered")]
		public bool IsDiscovered { get; set; }

		[Ignore]
		public AuctionPoolItem AuctionPoolItem { get; set; }

		[Ignore]
		public UserArtifact UserArtifact { get; set; }

		[Ignore]
		public long AuctionPrice { get; set; }

		/// <summary>
		/// Exposes the artifact id, not the row id, so two pool rows for the same artifact report
		/// the same Id.
		/// </summary>
		public int Id
		{
			get
			{
				return this.ArtifactId;
			}
		}

		public bool IsOwned
		{
			get
			{
				return this.UserArtifact != null && this.UserArtifact.IsOwned;
			}
		}

		public bool IsNew
		{
			get
			{
				return this.UserArtifact != null && this.UserArtifact.IsNew;
			}
		}

		public string Icon
		{
			get
			{
				return this.UserArtifact == null ? null : this.UserArtifact.Icon;
			}
		}

		public string Trend1
		{
			get
			{
				return this.UserArtifact == null ? null : this.UserArtifact.Trend1;
			}
		}

		public string Trend2
		{
			get
			{
				return this.UserArtifact == null ? null : this.UserArtifact.Trend2;
			}
		}

		public bool IsMultiplePiece
		{
			get
			{
				return this.UserArtifact != null && this.UserArtifact.IsMultiplePiece;
			}
		}

		public int UnlockMuseumLevel
		{
			get
			{
				return this.AuctionPoolItem == null ? 0 : this.AuctionPoolItem.UnlockMuseumLevel;
			}
		}

		public float Weight
		{
			get
			{
				return this.AuctionPoolItem == null ? 0f : this.AuctionPoolItem.Weight;
			}
		}
	}
}
