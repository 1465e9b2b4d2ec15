using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds all of the user's achievement data.
    /// </summary>
    [Table("user_achievement")]
    public class UserAchievement : IDataAccessObject
    {
        [PrimaryKey]
        [Column("achievement_id")]
        public int AchievementId { get; set; }
        
        [Column("is_gained_achievement")]
        public bool IsGainedAchievement { get; set; }
        
        /// <summary>
        /// [Ignore] keeps this out of the table, so it is null after a load until code assigns it.
        /// </summary>
        [Ignore]
        public Achievement Achievement { get; set; }
    }
}
