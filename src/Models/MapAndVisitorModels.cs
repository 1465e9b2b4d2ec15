/*
 * Maps SQLite tables for decorations placed on a map layout, per-user NPC state, visitor
 * definitions, and chance rows for visitor animations and map actions. UserMapDecoration is the
 * only one with behaviour. It stores a decoration id per layout. Once a UserDecoration is attached
 * to its ignored property, it forwards trend, prefab and cooldown data from that object, and it
 * reports DecorationId changes to subscribers.
 */
using System;
using System.ComponentModel;
using Melsatra.Data;
using SQLite4Unity3d;
using UnityEngine;

namespace LORVAFEN.Models
{
	[Table("user_map_decoration")]
	public class UserMapDecoration : IDataAccessObject, INotifyPropertyChanged, IUserMapDecoration, ITapIncome
	{
		public UserMapDecoration()
		{
		}
		
		/// <summary>
		/// Assigned by the database on insert because of AutoIncrement.
		/// </summary>
		[PrimaryKey]
		[AutoIncrement]
		[Column("user_map_decoration_id")]
		public int UserMapDecorationId { get; set; }
		
		[Column("layout_id")]
		public int LayoutId { get; set; }
		
		[Column("type")]
		public string Type { get; set; }
		
		[Column("decoration_id")]
		public int DecorationId 
		{
			get
			{
				return this._decorationId;
			}
			set
			{
				this._decorationId = value;
				// Notifies subscribers on every assignment, even when the value is unchanged; the
				// other persisted properties of this class raise no notification.
				this.RaisePropertyChanged("DecorationId", PropertyChanged);
			}
		}

		[Column("tap_cooldown_remain_time")]
		public float TapCooldownRemainTime { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;

		private int _decorationId;

		/// <summary>
		/// Not stored in the table; callers attach it after loading, and until then the forwarding
		/// properties below return null or zero.
		/// </summary>
		[Ignore]
		public UserDecoration UserDecoration { get; set; }

		public string Trend1
		{
			get
			{
				return this.UserDecoration == null ? null : this.UserDecoration.Trend1;
			}
		}
		
		public string Trend2
		{
			get
			{
				return this.UserDecoration == null ? null : this.UserDecoration.Trend2;
			}
		}
		
		public string Prefab
		{
			get
			{
				return this.UserDecoration == null ? null : this.UserDecoration.Prefab;
			}
		}

		public float TapCooldownTime
		{
			get
			{
				// A missing UserDecoration yields a cooldown of 0 rather than an exception.
				return this.UserDecoration == null ? 0.0f : this.UserDecoration.TapCooldownTime;
			}
		}

		public long CurrentTapAmount
		{
			get;
			set;
		}

		/// <summary>
		/// Explicit interface implementation, so code that sees only IUserMapDecoration gets the
		/// same attached UserDecoration under its interface type.
		/// </summary>
		IUserDecoration IUserMapDecoration.UserDecoration
		{
			get
			{
				return this.UserDecoration;
			}
		}
	}

	[Table("user_npc")]
	public class UserNpc : IDataAccessObject
	{
		public UserNpc()
		{
		}

		[PrimaryKey]
		[Column("npc_id")]
		public int NpcId { get; set;}

		[Column("state")]
		public string State { get; set;}
	
		/// <summary>
		/// Not persisted; only NpcId and State are columns, so the Npc definition has to be
		/// attached separately after a load.
		/// </summary>
		[Ignore]
		public Npc Npc { get; set; }
	}

	[Table("visitor")]
	public class Visitor : IDataAccessObject
	{
		public Visitor()
		{
		}
		
		[PrimaryKey]
		[Column("visitor_id")]
		public int VisitorId { get; set; }
		
		[Column("name")]
		public string Name { get; set; }
		
		[Column("level")]
		public int Level { get; set; }
		
		[Column("entrance_chance")]
		public float EntranceChance { get; set; }
		
		[Column("visitor_action_chance_set_id")]
		public int VisitorActionChanceSetId { get; set; }

		[Column("skin_name")]
		public string SkinName { get; set; }

		[Column("walk_speed")]
		public float WalkSpeed { get; set; }
	}

	[Table("visitor_animation")]
	public class VisitorAnimation : IDataAccessObject
	{
		public VisitorAnimation()
		{
		}
		
		[PrimaryKey]
		[AutoIncrement]
		[Column("visitor_animation")]
		public int VisitorAnimationId { get; set; }
		
		[Column("set_id")]
		public int SetId { get; set; }
		
		[Column("type")]
		public string Type { get; set; }
		
		[Column("count")]
		public int Count { get; set; }
		
		[Column("chance")]
		public float Chance { get; set; }

		[Column("duration")]
		public float Duration { get; set; }
	}

	[Table("map_action_chance")]
	public class MapActionChance : IDataAccessObject
	{
		public MapActionChance()
		{
		}
		
		[PrimaryKey]
		[AutoIncrement]
		[Column("map_action_chance_id")]
		public int MapActionChanceId { get; set; }
		
		[Column("set_id")]
		public int SetId { get; set; }
		
		[Column("map_action_id")]
		public int MapActionId { get; set; }
		
		[Column("count")]
		public int Count { get; set; }
		
		[Column("chance")]
		public float Chance { get; set; }
	}
}
