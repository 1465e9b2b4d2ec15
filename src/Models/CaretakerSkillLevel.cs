/*
 * Maps a caretaker_skill_level row that pairs a caretaker skill id and a level with a float skill
 * value. No uniqueness is declared on the skill and level pair.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("caretaker_skill_level")]
    public class CaretakerSkillLevel : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("caretaker_skill_level_id")]
        public int CaretakerSkillLevelId { get; set; }

        [Column("caretaker_skill_id")]
        public int CaretakerSkillId { get; set; }

        [Column("level")]
        public int Level { get; set; }

        [Column("skill_value")]
        public float SkillValue { get; set; }
    }
}
