/*
 * Maps the user_map_trend table, keeping one row per layout id with its current trend name and
 * remaining trend time.
 */
using Melsatra.Data;
using SQLite4Unity3d;
using UnityEngine;

namespace LORVAFEN.Models
{
	[Table("user_map_trend")]
	public class UserMapTrend : IDataAccessObject
	{
		public UserMapTrend()
		{
		}
		
		[PrimaryKey]
		[Column("layout_id")]
		public int LayoutId { get; set; }
		
		[Column("current_trend")]
		public string CurrentTrend { get; set; }

		[Column("trend_remain_time")]
		public float TrendRemainTime { get; set; }
	}
}
