//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using System;
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// AchievementType Model
    /// </summary>
    [Table("achievement_type")]
    public class AchievementType : IDataAccessObject
    {
        #region [ CONST ]
        /// <summary>
        /// AchievementConditionType takes its values from the first two ids, so renumbering them
        /// also changes that enum's casts.
        /// </summary>
        public const int OwnCaretakerId = 1;
        public const int OwnArtifactId = 2;
        public const int EnterAuctionId = 3;
        public const int UpgradeMuseumSizeId = 4;
        public const int UpgradCaretakerId = 5;

        /// <summary>
        /// These aliases share values with the ids above: CaretakerUnlocked is 1, ArtifactAmount is
        /// 2 and HireColleagueCount is 5. Renumbering an id moves its alias with it.
        /// </summary>
        public const int CaretakerUnlocked = OwnCaretakerId;
        public const int ArtifactAmount = OwnArtifactId;
        public const int HireColleagueCount = UpgradCaretakerId;
        #endregion
    
        #region [ PROPERTY ]
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [Column("achievement_type_id")]
        public int AchievementTypeId { get; set; }
        /// <summary>
        /// Type
        /// </summary>
        [Column("type")]
        public string Type { get; set; }
        /// <summary>
        /// IsAccumulative
        /// </summary>
        [Column("is_accumulative")]
        public bool IsAccumulative { get; set; }
        #endregion
    }
}
