/*
 * Stores a caretaker skill's user level in user_caretaker_skill. The skill type and target come
 * from the unstored CaretakerSkill and the value from the unstored LevelData; each reads 0 while
 * its source is unset.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
	[Table("user_caretaker_skill")]
	public class UserCaretakerSkill : IDataAccessObject, IUserCaretakerSkill
	{
		public UserCaretakerSkill()
		{
		}

		[PrimaryKey]
		[Column("caretaker_skill_id")]
		public int CaretakerSkillId { get; set; }

		[Column("user_level")]
		public int UserLevel { get; set; }

		[Ignore]
		public CaretakerSkill CaretakerSkill { get; set; }

		[Ignore]
		public CaretakerSkillLevel LevelData { get; set; }

		public int SkillType
		{
			get
			{
				return this.CaretakerSkill == null ? 0 : this.CaretakerSkill.SkillType;
			}
		}

		public float SkillValue
		{
			get
			{
				return this.LevelData == null ? 0f : this.LevelData.SkillValue;
			}
		}

		public int TargetId
		{
			get
			{
				return this.CaretakerSkill == null ? 0 : this.CaretakerSkill.TargetId;
			}
		}
	}
}
