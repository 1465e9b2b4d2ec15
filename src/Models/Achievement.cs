//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Achievement Model
    /// </summary>
    [Table("achievement")]
    public class Achievement : IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [Column("achievement_id")]
        public int AchievementId { get; set; }
    
        /// <summary>
        /// AchievementTypeId
        /// </summary>
        [Column("achievement_type_id")]
        public int AchievementTypeId { get; set; }
    
        /// <summary>
        /// AppleAchievementId
        /// </summary>
        [Column("apple_achievement_id")]
        public string AppleAchievementId { get; set; }
    
        /// <summary>
        /// GoogleAchievementId
        /// </summary>
        [Column("google_achievement_id")]
        public string GoogleAchievementId { get; set; }
    
        /// <summary>
        /// Threshold
        /// </summary>
        [Column("needed_amount")]
        public int NeededAmount { get; set; }
    
        /// <summary>
        /// Sequence
        /// </summary>
        [Column("sequence")]
        public int Sequence { get; set; }
        #endregion
    }
}
