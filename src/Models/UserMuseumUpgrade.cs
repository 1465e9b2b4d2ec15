/*
 * Maps the player's level for one museum upgrade. Amounts are read from the attached current level
 * and costs from the next level; none of these objects are stored.
 */
using Melsatra.Data;
using SQLite4Unity3d;
using UnityEngine;

namespace LORVAFEN.Models
{
	[Table("user_museum_upgrade")]
	public class UserMuseumUpgrade : IDataAccessObject, IUserMuseumUpgrade
	{
		public UserMuseumUpgrade()
		{
		}
		
		[PrimaryKey]
		[Column("user_museum_upgrade_id")]
		public int MuseumUpgradeId { get; set; }
		
		[Column("user_level")]
		public int UserLevel { get; set; }

		[Ignore]
		public MuseumUpgrade MuseumUpgrade { get; set; }
		
		[Ignore]
		public MuseumUpgradeLevel CurrentLevel { get; set; }
		
		[Ignore]
		public MuseumUpgradeLevel NextLevel { get; set; }

		public long Amount
		{
			get
			{
				// With no current level at level 0, the next level's amount is shown, so a level 0
				// upgrade whose next level has amount 50 reports 50. Above level 0, an error
				// naming the upgrade id and level is logged and 0 is returned; FloatAmount follows
				// the same steps.
				if( this.CurrentLevel == null )
				{
					if( this.UserLevel > 0 )
					{
						Debug.LogError( string.Format("Current level not found, ID: {0}, Level: {1}", this.MuseumUpgrade.MuseumUpgradeId, this.UserLevel ) );
					}
					else if( this.NextLevel != null )
					{
						return this.NextLevel.Amount;
					}

					return 0;
				}

				return this.CurrentLevel.Amount;
			}
		}

		public float FloatAmount
		{
			get
			{
				if( this.CurrentLevel == null )
				{
					if( this.UserLevel > 0 )
					{
						Debug.LogError( string.Format("Current level not found, ID: {0}, Level: {1}", this.MuseumUpgrade.MuseumUpgradeId, this.UserLevel ) );
					}
					else if( this.NextLevel != null )
					{
						return this.NextLevel.FloatAmount;
					}

					return 0f;
				}

				return this.CurrentLevel.FloatAmount;
			}
		}

		public long Cost
		{
			get
			{
				// Gem cost wins when positive: GemCost 20 gives 20 in Gem, and GemCost 0 with
				// CoinCost 500 gives 500 in Coin. With no next level, Cost is -1 while
				// CostCurrency reads Gem.
				return this.NextLevel == null ? -1 : (this.NextLevel.GemCost > 0 ? this.NextLevel.GemCost : this.NextLevel.CoinCost);
			}
		}
		
		public string CostCurrency
		{
			get
			{
                return this.NextLevel == null ? "Gem" : (this.NextLevel.GemCost > 0 ? "Gem" : "Coin");
			}
		}

		public int UnlockMuseumLevel
		{
			get
			{
				return this.MuseumUpgrade.UnlockMuseumLevel;
			}
		}
		
		public int Sequence
		{
			get
			{
				return this.MuseumUpgrade.Sequence;
			}
		}
	}
}
