/*
 * Maps one row of the user_artifact table to a player's state for a single artifact and adds
 * unstored data that is filled in after loading. Ownership, novelty and state raise change
 * notifications on assignment. The ignored Artifact, level data, values, cooldown and trend fields
 * are set by other code. Every derived getter reads from the attached Artifact and falls back to
 * null, zero or false when none is attached.
 */
using System.ComponentModel;
using Melsatra.Data;
using SQLite4Unity3d;
using UnityEngine;

namespace LORVAFEN.Models
{
	[Table("user_artifact")]
	public class UserArtifact : IDataAccessObject, IUserArtifact
	{
		public UserArtifact()
		{
		}

		/// <summary>
		/// Not AutoIncrement: the key is the artifact's own id, so there is at most one row per
		/// artifact.
		/// </summary>
		[PrimaryKey]
		[Column("artifact_id")]
		public int ArtifactId { get; set; }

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
				// Each setter call notifies subscribers, including when the value is unchanged;
				// IsDiscovered, UserLevel and the other plain properties raise nothing.
				this.RaisePropertyChanged("IsOwned", PropertyChanged);
			}
		}

		[Column("is_discovered")]
		public bool IsDiscovered { get; set; }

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

		[Column("user_level")]
		public int UserLevel { get; set; }

		[Column("purchase_price")]
		public long PurchasePrice { get; set; }

		[Column("obtain_method")]
		public string ObtainMethod { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;

		private bool _isOwned;

		private bool _isNew;

		private string _state;

		/// <summary>
		/// Properties marked Ignore get no column, so they are empty after a load until code
		/// assigns them.
		/// </summary>
		[Ignore]
		public Artifact Artifact { get; set; }

		[Ignore]
		public ArtifactLevel LevelData { get; set; }

		[Ignore]
		public ArtifactLevel NextLevelData { get; set; }

		[Ignore]
		public long ArtifactTapValue { get; set; }

		[Ignore]
		public long ArtifactValue { get; set; }

		[Ignore]
		public float TapCooldownTime { get; set; }

		[Ignore]
		public long IncomePerSecond { get; set; }

		[Ignore]
		public string TrendState { get; set; }

		[Ignore]
		public float TrendValue { get; set; }

		public int Id
		{
			get
			{
				return this.ArtifactId;
			}
		}

		public string Icon
		{
			get
			{
				return this.Artifact == null ? null : this.Artifact.Icon;
			}
		}

		public string Trend1
		{
			get
			{
				return this.Artifact == null ? null : this.Artifact.Trend1;
			}
		}

		public string Trend2
		{
			get
			{
				return this.Artifact == null ? null : this.Artifact.Trend2;
			}
		}

		public bool IsMultiplePiece
		{
			get
			{
				// False when no Artifact is attached; otherwise the definition's flag.
				return this.Artifact != null && this.Artifact.IsMultiplePiece;
			}
		}

		public int CollectionId
		{
			get
			{
				return this.Artifact == null ? 0 : this.Artifact.CollectionId;
			}
		}

		public string Type
		{
			get
			{
				return this.Artifact == null ? null : this.Artifact.Type;
			}
		}

		public string Prefab
		{
			get
			{
				return this.Artifact == null ? null : this.Artifact.Prefab;
			}
		}

		public string AuctionPrefab
		{
			get
			{
				return this.Artifact == null ? null : this.Artifact.AuctionPrefab;
			}
		}

		public string Tip
		{
			get
			{
				return this.Artifact == null ? null : this.Artifact.Tip;
			}
		}

		public int ParentArtifactId
		{
			get
			{
				return this.Artifact == null ? 0 : this.Artifact.ParentArtifactId;
			}
		}

		public int RequestId
		{
			get
			{
				return this.Artifact == null ? 0 : this.Artifact.RequestId;
			}
		}
	}
}
