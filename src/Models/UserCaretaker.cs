/*
 * Stores a player's caretaker record in user_caretaker and exposes the caretaker's static data
 * through the unstored Caretaker reference. The owned, new, state and bonus setters store the
 * value and then call RaisePropertyChanged with the PropertyChanged event; HasNewGachaBonus raises
 * nothing. Derived properties fall back to 0, null, false or an empty list while Caretaker is
 * unset.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
	[Table("user_caretaker")]
	public class UserCaretaker : IDataAccessObject, IUserCaretaker
	{
		public UserCaretaker()
		{
		}

		[PrimaryKey]
		[Column("caretaker_id")]
		public int CaretakerId { get; set; }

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

		[Column("ability_stat_bonus")]
		public int AbilityStatBonus
		{
			get
			{
				return this._abilityStatBonus;
			}
			set
			{
				this._abilityStatBonus = value;
				// Announces AbilityStatTotal rather than the bonus, since the total is derived
				// from it: base 30 plus bonus 5 reads 35.
				this.RaisePropertyChanged("AbilityStatTotal", PropertyChanged);
			}
		}

		[Column("has_new_gacha_bonus")]
		public bool HasNewGachaBonus { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;

		private bool _isOwned;

		private bool _isNew;

		private string _state;

		private int _abilityStatBonus;

		[Ignore]
		public Caretaker Caretaker { get; set; }

		public int Id
		{
			get
			{
				return this.CaretakerId;
			}
		}

		/// <summary>
		/// With Caretaker unset only the bonus counts, so a bonus of 5 gives 5.
		/// </summary>
		public int AbilityStatTotal
		{
			get
			{
				return (this.Caretaker == null ? 0 : this.Caretaker.AbilityStat) + this.AbilityStatBonus;
			}
		}

		public string Type1
		{
			get
			{
				return this.Caretaker == null ? null : this.Caretaker.Type1;
			}
		}

		public string Type2
		{
			get
			{
				return this.Caretaker == null ? null : this.Caretaker.Type2;
			}
		}

		public int Rarity
		{
			get
			{
				return this.Caretaker == null ? 0 : this.Caretaker.Rarity;
			}
		}

		public string PresentType
		{
			get
			{
				return this.Caretaker == null ? null : this.Caretaker.PresentType;
			}
		}

		public int EventId
		{
			get
			{
				return this.Caretaker == null ? 0 : this.Caretaker.EventId;
			}
		}

		/// <summary>
		/// Built from the id alone, so it works even while Caretaker is unset: id 12 gives
		/// icon_caretaker_12.
		/// </summary>
		public string Icon
		{
			get
			{
				return string.Format("icon_caretaker_{0}", this.CaretakerId);
			}
		}

		public string FavoritePresentIcon
		{
			get
			{
				return this.Caretaker == null ? null : this.Caretaker.FavoritePresentIcon;
			}
		}

		public bool CanGacha
		{
			get
			{
				return this.Caretaker != null && this.Caretaker.CanGacha;
			}
		}

		/// <summary>
		/// Returns a fresh empty list when Caretaker is unset, so callers can iterate without a
		/// null check; adding to that list changes nothing kept.
		/// </summary>
		public List<int> CaretakerSkillList
		{
			get
			{
				return this.Caretaker == null ? new List<int>() : this.Caretaker.CaretakerSkillList;
			}
		}
	}
}
