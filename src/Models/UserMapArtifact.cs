/*
 * Maps the user_map_artifact table to one exhibit position in a map layout, recording which
 * artifact and caretaker occupy it, whether it is unlocked and its tap cooldown. Artifact id,
 * caretaker id and unlock state notify subscribers on each assignment. Trend, prefab, type,
 * collection and cooldown values come from an attached UserArtifact that is not stored, defaulting
 * to null or zero without it. The icon name is built from the artifact id alone.
 */
using System;
using System.ComponentModel;
using Melsatra.Data;
using SQLite4Unity3d;
using UnityEngine;

namespace LORVAFEN.Models
{
	[Table("user_map_artifact")]
	public class UserMapArtifact : IDataAccessObject, INotifyPropertyChanged, IUserMapArtifact, ITapIncome
	{
		public UserMapArtifact()
		{
		}
		
		/// <summary>
		/// Assigned by the database on insert because of AutoIncrement.
		/// </summary>
		[PrimaryKey]
		[AutoIncrement]
		[Column("user_map_artifact_id")]
		public int UserMapArtifactId { get; set; }
		
		[Column("layout_id")]
		public int LayoutId { get; set; }
		
		[Column("unlock_order")]
		public int UnlockOrder { get; set; }

		[Column("exhibit_index")]
		public int ExhibitIndex { get; set; }

		[Column("is_unlocked")]
		public bool IsUnlocked {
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
		
		[Column("artifact_id")]
		public int ArtifactId 
		{
			get 
			{
				return this._artifactId;
			}
			set 
			{
				this._artifactId = value;
				this.RaisePropertyChanged("ArtifactId", PropertyChanged);
			}
		}

	    [Column("caretaker_id")]
	    public int CaretakerId {
	        get {
	            return this._caretakerId;
	        }
	        set {
	            this._caretakerId = value;
				this.RaisePropertyChanged("CaretakerId", PropertyChanged);
	        }
	    }

	    [Column("state")]
		public string State { get; set; }

		[Column("tap_cooldown_remain_time")]
		public float TapCooldownRemainTime { get; set; }
		
		public event PropertyChangedEventHandler PropertyChanged;

		private bool _isUnlocked;

		private int _artifactId;

	    private int _caretakerId;

		/// <summary>
		/// Both attached objects are left unset by a load, and changing ArtifactId or CaretakerId
		/// does not replace them.
		/// </summary>
		[Ignore]
		public UserArtifact UserArtifact { get; set; }

	    [Ignore]
	    public UserCaretaker UserCaretaker { get; set; }

	    public string Icon
		{
			get
			{
				// Needs no attached artifact: ArtifactId 12 gives icon_artifact_12, and 0 gives
				// icon_artifact_0.
				return string.Format ("icon_artifact_{0}", this.ArtifactId);
			}
		}

		public int CollectionId
		{
			get
			{
				return this.UserArtifact != null ? this.UserArtifact.CollectionId : 0;
			}
		}

		public string Trend1
		{
			get
			{
				return this.UserArtifact != null ? this.UserArtifact.Trend1 : null;
			}
		}

		public string Trend2
		{
			get
			{
				return this.UserArtifact != null ? this.UserArtifact.Trend2 : null;
			}
		}

		public string Prefab
		{
			get
			{
				return this.UserArtifact != null ? this.UserArtifact.Prefab : null;
			}
		}

		public string Type
		{
			get
			{
				return this.UserArtifact != null ? this.UserArtifact.Type : null;
			}
		}

		public string TrendState
		{
			get
			{
				return this.UserArtifact != null ? this.UserArtifact.TrendState : null;
			}
		}

		public float TrendValue
		{
			get
			{
				return this.UserArtifact != null ? this.UserArtifact.TrendValue : 0.0f;
			}
		}

		public float TapCooldownTime
		{
			get
			{
				return this.UserArtifact != null ? this.UserArtifact.TapCooldownTime : 0.0f;
			}
		}

		public long CurrentTapAmount
		{
			get;
			set;
		}

	    /// <summary>
	    /// Explicit interface implementations hand out the same attached objects under their
	    /// interface types.
	    /// </summary>
	    IUserArtifact IUserMapArtifact.UserArtifact {
	        get {
	            return this.UserArtifact;
	        }
	    }

	    IUserCaretaker IUserMapArtifact.UserCaretaker {
	        get {
	            return this.UserCaretaker;
	        }
	    }
	}
}
