/*
 * Holds the player's profile row in user_data: name, chosen character and layout, currency
 * balances, tutorial bits, timers and last sign-out time. UserService reads the first row of the
 * table and writes changes back with Save.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
	[Table("user_data")]
	public class UserData : IDataAccessObject
	{
		public UserData()
		{
		}

		[PrimaryKey]
		[AutoIncrement]
		[Column("user_data_id")]
		public int UserDataId { get; set; }

		[Column("name")]
		public string Name { get; set; }

		[Column("character_id")]
		public int CharacterId { get; set; }

		[Column("layout_id")]
		public int LayoutId { get; set; }

		[Column("coin")]
		public long Coin { get; set; }

		[Column("gem")]
		public long Gem { get; set; }

		[Column("cash")]
		public long Cash { get; set; }

		[Column("ticket")]
		public long Ticket { get; set; }

		[Column("token")]
		public long Token { get; set; }

		[Column("visitor_meter")]
		public long VisitorMeter { get; set; }

		/// <summary>
		/// Bit set of TutorialFlag values, combined and tested with bitwise operations in
		/// UserService.
		/// </summary>
		[Column("tutorial_flags")]
		public int TutorialFlags { get; set; }

		[Column("is_cheat_user")]
		public bool IsCheatUser { get; set; }

		[Column("income_bonus_video_buff_remain_time")]
		public float IncomeBonusVideoBuffRemainTime { get; set; }

		[Column("spawn_thief_remain_time")]
		public float SpawnThiefRemainTime { get; set; }

		/// <summary>
		/// UserService writes this from DateTime.UtcNow.
		/// </summary>
		[Column("sign_out_time")]
		public DateTime SignOutTime { get; set; }

		public string GetName()
		{
			return this.Name;
		}
	}
}
