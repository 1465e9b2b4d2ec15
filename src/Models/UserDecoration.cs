/*
 * Maps the user_decoration table to a player's state for one decoration. It exposes definition
 * data from an attached Decoration, which is not stored and must be assigned after loading.
 * IsOwned, IsNew and State notify subscribers on each assignment. Getters fall back to null, or to
 * 0 for cost and cooldown, when no Decoration is attached.
 */
using System.ComponentModel;
using Melsatra.Data;
using SQLite4Unity3d;
using UnityEngine;

namespace LORVAFEN.Models
{
	[Table("user_decoration")]
	public class UserDecoration : IDataAccessObject, IUserDecoration
	{
		public UserDecoration()
		{
		}

		[PrimaryKey]
		[Column("decoration_id")]
		public int DecorationId { get; set; }

		[Column("is_owned")]
		public bool IsOwned
		{
			get
			{
				return this._isOwned;
			}
			set
			{
				this._isOwned = value;
				this.RaisePropertyChanged("IsOwned", PropertyChanged);
			}
		}

		[Column("is_new")]
		public bool IsNew
		{
			get
			{
				return this._isNew;
			}
			set
			{
				this._isNew = value;
				this.RaisePropertyChanged("IsNew", PropertyChanged);
			}
		}

		[Column("state")]
		public string State
		{
			get
			{
				return this._state;
			}
			set
			{
				this._state = value;
				this.RaisePropertyChanged("State", PropertyChanged);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private bool _isOwned;

		private bool _isNew;

		private string _state;

		[Ignore]
		public Decoration Decoration { get; set; }

		public int Id
		{
			get
			{
				return this.DecorationId;
			}
		}

		/// <summary>
		/// A decoration counts as discovered exactly when it is owned; there is no separate stored
		/// flag.
		/// </summary>
		public bool IsDiscovered
		{
			get
			{
				return this.IsOwned;
			}
		}

		/// <summary>
		/// Decorations are never multi-piece here: the getter returns a constant false.
		/// </summary>
		public bool IsMultiplePiece
		{
			get
			{
				return false;
			}
		}

		public string Icon
		{
			get
			{
				return this.Decoration == null ? null : this.Decoration.Icon;
			}
		}

		public string Trend1
		{
			get
			{
				return this.Decoration == null ? null : this.Decoration.Trend1;
			}
		}

		public string Trend2
		{
			get
			{
				return this.Decoration == null ? null : this.Decoration.Trend2;
			}
		}

		public string Type
		{
			get
			{
				return this.Decoration == null ? null : this.Decoration.Type;
			}
		}

		public string Prefab
		{
			get
			{
				return this.Decoration == null ? null : this.Decoration.Prefab;
			}
		}

		public long Cost
		{
			get
			{
				// Without a Decoration, Cost is 0 and CostCurrency is null, so a caller sees a
				// free item with no currency.
				return this.Decoration == null ? 0 : this.Decoration.Cost;
			}
		}

		public string CostCurrency
		{
			get
			{
				return this.Decoration == null ? null : this.Decoration.CostCurrency;
			}
		}

		public float TapCooldownTime
		{
			get
			{
				return this.Decoration == null ? 0f : this.Decoration.TapCooldownTime;
			}
		}
	}
}
