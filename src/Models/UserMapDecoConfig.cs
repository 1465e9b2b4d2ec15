/*
 * Maps the user_map_deco_config table: each row pairs a layout and a type string with a decoration
 * id, using a database-assigned key.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d;
using UnityEngine;

namespace LORVAFEN.Models
{
	[Table("user_map_deco_config")]
	public class UserMapDecoConfig: IDataAccessObject
	{
		public UserMapDecoConfig()
		{
		}

		[PrimaryKey]
		[AutoIncrement]
		[Column("user_map_deco_config_id")]
		public int UserMapDecoConfigId { get; set; }

		[Column("layout_id")]
		public int LayoutId { get; set; }

		[Column("type")]
		public string Type { get; set; }

		[Column("decoration_id")]
		public int DecorationId { get; set; }
	}
}
