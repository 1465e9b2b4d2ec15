/*
 * Maps the user_stat table of player statistics keyed by a database-assigned id: a long flags
 * value, the first gem purchase item, several yes-no markers, a session count and total play time.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    [Table("user_stat")]
	public class UserStat : IDataAccessObject
	{
		public UserStat()
		{
		}
		
		[PrimaryKey]
		[AutoIncrement]
		[Column("user_stat_id")]
		public int UserStatId { get; set; }
		
		[Column("stat_flags")]
		public long StatFlags { get; set; }

        [Column("first_gem_bought_item")]
        public string FirstGemBoughtItem { get; set; }

        [Column("is_cheated")]
        public bool IsCheated { get; set; }

        [Column("has_bought_gem")]
        public bool HasBoughtGem { get; set; }

        [Column("fb_login_gem")]
        public bool FBLoginGem { get; set; }

        [Column("session_count")]
        public int SessionCount { get; set; }
		
		[Column("total_game_time")]
		public double TotalGameTime { get; set; }
	}
}
