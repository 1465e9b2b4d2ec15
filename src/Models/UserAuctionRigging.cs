/*
 * Persists, per auction, which rig index is current, one row per auction id in
 * user_auction_rigging.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
	[Table("user_auction_rigging")]
	public class UserAuctionRigging : IDataAccessObject
	{
		public UserAuctionRigging()
		{
		}

		[PrimaryKey]
		[Column("auction_id")]
		public int AuctionId { get; set; }

		[Column("current_rig_index")]
		public int CurrentRigIndex { get; set; }
	}
}
