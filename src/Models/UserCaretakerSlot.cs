/*
 * Stores a caretaker slot in user_caretaker_slot: whether it is unlocked and which caretaker id
 * sits in it, with both setters raising PropertyChanged through RaisePropertyChanged. Slot data
 * such as type and unlock cost comes from the unstored CaretakerSlot, while the occupant's icon,
 * rarity and stat come from the unstored UserCaretaker, which is set apart from CaretakerId; each
 * reads null or 0 while its source is unset.
 */
using System.ComponentModel;
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
	[Table("user_caretaker_slot")]
	public class UserCaretakerSlot : IDataAccessObject, IUserCaretakerSlot
	{
		public UserCaretakerSlot()
		{
		}

		[PrimaryKey]
		[Column("caretaker_slot_id")]
		public int CaretakerSlotId { get; set; }

		[Column("is_unlocked")]
		public bool IsUnlocked
		{
			get
			{
				return this._isUnlocked;
			}
			set
			{
				this._isUnlocked = value;
				this.RaisePropertyChanged("IsUnlocked", PropertyChanged);
			}
		}

		[Column("caretaker_id")]
		public int CaretakerId
		{
			get
			{
				return this._caretakerId;
			}
			set
			{
				this._caretakerId = value;
				this.RaisePropertyChanged("CaretakerId", PropertyChanged);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private bool _isUnlocked;

		private int _caretakerId;

		[Ignore]
		public CaretakerSlot CaretakerSlot { get; set; }

		[Ignore]
		public UserCaretaker UserCaretaker { get; set; }

		public string Type
		{
			get
			{
				return this.CaretakerSlot == null ? null : this.CaretakerSlot.Type;
			}
		}

		public long UnlockCost
		{
			get
			{
				return this.CaretakerSlot == null ? 0 : this.CaretakerSlot.UnlockCost;
			}
		}

		public int UnlockMuseumLevel
		{
			get
			{
				return this.CaretakerSlot == null ? 0 : this.CaretakerSlot.UnlockMuseumLevel;
			}
		}

		public string Icon
		{
			get
			{
				return this.UserCaretaker == null ? null : this.UserCaretaker.Icon;
			}
		}

		public int Rarity
		{
			get
			{
				return this.UserCaretaker == null ? 0 : this.UserCaretaker.Rarity;
			}
		}

		/// <summary>
		/// Reads the caretaker's total, base plus bonus, not only its base stat.
		/// </summary>
		public int AbilityStat
		{
			get
			{
				return this.UserCaretaker == null ? 0 : this.UserCaretaker.AbilityStatTotal;
			}
		}
	}
}
