/*
 * Maps the user_gacha table to a player's draw count and free-draw timer for one gacha. Weights,
 * currency, event and type are read from an attached Gacha that is not stored. The rarity range is
 * found by scanning the six per-rarity weights through GetRarityWeight. Cost is kept only in
 * memory and raises a change notification when set.
 */
using System.ComponentModel;
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
	[Table("user_gacha")]
	public class UserGacha : IDataAccessObject, IUserGacha, INotifyPropertyChanged
	{
		public UserGacha()
		{
		}
		
		[PrimaryKey]
		[AutoIncrement]
		[Column("gacha_id")]
		public int GachaId { get; set; }
		
		[Column("attempts")]
		public int Attempts { get; set; }
		
		[Column("free_gacha_remain_time")]
		public float FreeGachaRemainTime { get; set; }
		
		public event PropertyChangedEventHandler PropertyChanged;

		private long _cost;

		[Ignore]
		public Gacha Gacha { get; set; }

		public int MinRarity 
		{
			get
			{
				// Scans rarities 1 to 6 upward and returns the first one with a positive weight.
				// With weights 0, 0, 5, 3, 0, 0 the result is 3, and MaxRarity, scanning downward,
				// gives 4. Both return 0 when no weight is positive or no Gacha is attached.
				for (int i = 1 ; i <= 6 ; i++)
				{
					if (this.GetRarityWeight (i) > 0.0f)
					{
						return i;
					}
				}

				return 0;
			}
		}

		public int MaxRarity 
		{
			get
			{
				for (int i = 6 ; i >= 1 ; i--)
				{
					if (this.GetRarityWeight (i) > 0.0f)
					{
						return i;
					}
				}

				return 0;
			}
		}

		public string CurrencyType
		{
			get
			{
				if (this.Gacha != null)
				{
					return this.Gacha.CurrencyType;
				}

				return null;
			}
		}

		public int EventId 
		{
			get
			{
				if (this.Gacha != null)
				{
					return this.Gacha.EventId;
				}

				return 0;
			}
		}

		[Ignore]
		public long Cost
		{
			get
			{
				return this._cost;
			}
			set
			{
				this._cost = value;
				this.RaisePropertyChanged("Cost", this.PropertyChanged);
			}
		}

		public float GetRarityWeight(int rarity)
		{
			if (this.Gacha != null)
			{
				switch (rarity)
				{
				case 1:
				{
					return this.Gacha.WeightRarity1;
				}
				case 2:
				{
					return this.Gacha.WeightRarity2;
				}
				case 3:
				{
					return this.Gacha.WeightRarity3;
				}
				case 4:
				{
					return this.Gacha.WeightRarity4;
				}
				case 5:
				{
					return this.Gacha.WeightRarity5;
				}
				case 6:
				{
					return this.Gacha.WeightRarity6;
				}
				}
			}

			return 0.0f;
		}

        public string GachaType 
        {
            get 
            {
                if (this.Gacha != null)
                {
                    return this.Gacha.GachaType;
                }

                return null;
            }
        }
	}
}
