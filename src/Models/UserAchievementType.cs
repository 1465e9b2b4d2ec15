using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds all the user data for the achievement type. 
    /// </summary>
    [Table("user_achievement_type")]
    public class UserAchievementType : IDataAccessObject
    {
        [PrimaryKey]
        [Column("achievement_type_id")]
        public int AchievementTypeId { get; set; }
        
        [Column("amount")]
        public long Amount { get; set; }
        
        /// <summary>
        /// Neither reference is stored; both stay null after a load until code assigns them.
        /// </summary>
        [Ignore]
        public AchievementType AchievementType { get; set; }
        
        [Ignore]
        public UserAchievement CurrentTargetAchievement { get; set; }
    }
}
