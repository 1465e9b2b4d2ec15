/*
 * Maps the user_iap_store table to a player's purchase, timer and visibility state for one store
 * entry. Price and bundle data are read from an attached IapStore that is not stored; without an
 * IapStore the cost and value read 0.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
	[Table("user_iap_store")]
	public class UserIapStore : IDataAccessObject, IStarterPack
	{
		public UserIapStore()
		{
		}

		[PrimaryKey]
		[Column("iap_store_id")]
		public int IapStoreId { get; set; }

		[Column("remain_time")]
		public double RemainTime { get; set; }

		[Column("purchased")]
		public bool Purchased { get; set; }

		[Column("is_new")]
		public bool IsNew { get; set; } 

		[Column("is_shown_to_user")]
		public bool IsShownToUser { get; set; } 

		[Ignore]
		public IapStore IapStore { get; set; } 

		public BundleDetail BundleDetail
		{
			get
			{
				// Returns the bundle contents only for bundle entries; other products and a
				// missing IapStore give null.
				if( this.IapStore != null && this.IapStore.IsBundle() )
				{
					return this.IapStore.BundleDetail;
				}
				return null;
			}
		}

		public float PurchaseCost
		{
			get
			{
				return this.IapStore != null ? this.IapStore.PurchaseCost : 0f;
			}
		}

		public float BundleValue
		{
			get
			{
				return this.IapStore != null ? this.IapStore.BundleValue :  0f;
			}
		}
	}
}
