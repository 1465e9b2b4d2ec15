/*
 * Maps an explore_location row with an icon, a flag icon and an is-skill-only flag.
 */
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    [Table("explore_location")]
    public class ExploreLocation : IDataAccessObject
    {
        /// <summary>
        /// This key is not auto-incremented, so ids come from the stored data.
        /// </summary>
        [PrimaryKey]
        [Column("explore_location_id")]
        public int ExploreLocationId { get; set; }

        [Column("icon")]
        public string Icon { get; set; }

        [Column("flag_icon")]
        public string FlagIcon { get; set; }

        [Column("is_skill_only")]
        public bool IsSkillOnly { get; set; }
    }
}
