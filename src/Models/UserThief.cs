/*
 * Maps the user_thief table to one thief's artifact target, defending guard and progress flags,
 * keyed by character id. As an IWeightedItem it reports the attached Thief's weight, or 0 when no
 * Thief is attached.
 */
using Melsatra.Data;
using SQLite4Unity3d;
using LORVAFEN.Controllers;

namespace LORVAFEN.Models
{
	[Table("user_thief")]
	public class UserThief : IDataAccessObject, IUserThief, IWeightedItem
	{
		public UserThief()
		{
		}
		
		[PrimaryKey]
		[Column("character_id")]
		public int CharacterId { get; set; }
		
		[Column("artifact_id")]
		public int ArtifactId { get; set; }

		[Column("defend_guard_id")]
		public int DefendGuardId { get; set; }
		
		[Column("is_played_animation")]
		public bool IsPlayedAnimation { get; set; }
		
		[Column("is_defend_success")]
		public bool IsDefendSuccess { get; set; }
		
		[Column("is_request_generated")]
		public bool IsRequestGenerated { get; set; }
		
		[Ignore]
		public Thief Thief { get; set; }

		public float Weight
		{
			get
			{
				return this.Thief == null ? 0f : this.Thief.Weight;
			}
		}
	}
}
