/*
 * Maps the user_present table to a player's unlock flag and quantity for one present. Type, icon
 * and rarity are read from an attached Present that is not stored, falling back to null or 0
 * without it.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
	[Table("user_present")]
	public class UserPresent : IDataAccessObject, IUserPresent
	{
		public UserPresent()
		{
		}
		
		[PrimaryKey]
		[Column("present_id")]
		public int PresentId { get; set; }
		
		[Column("is_unlocked")]
		public bool IsUnlocked { get; set; }
		
		[Column("quantity")]
		public int Quantity { get; set; }
		
		[Ignore]
		public Present Present { get; set; }

		public string Type
		{
			get
			{
				return this.Present == null ? null : this.Present.Type;
			}
		}

		public string Icon
		{
			get
			{
				return this.Present == null ? null : this.Present.Icon;
			}
		}

		public int Rarity
		{
			get
			{
				return this.Present == null ? 0 : this.Present.Rarity;
			}
		}
	}
}
