//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// CaretakerSkill Model
    /// </summary>
    [Table("caretaker_skill")]
    public class CaretakerSkill : IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// TotalLevels
        /// </summary>
        public int TotalLevels { get; set; }

        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [Column("caretaker_skill_id")]
        public int CaretakerSkillId { get; set; }

        /// <summary>
        /// CaretakerId
        /// </summary>
        [Column("caretaker_id")]
        public int CaretakerId { get; set; }

        /// <summary>
        /// CaretakerSkillType
        /// </summary>
        [Column("caretaker_skill_type")]
        public int SkillType { get; set; }

        /// <summary>
        /// Image
        /// </summary>
        [Column("icon")]
        public string Icon { get; set; }

        /// <summary>
        /// InitialLevel
        /// </summary>
        [Column("initial_level")]
        public int InitialLevel { get; set; }

        /// <summary>
        /// TargetId
        /// </summary>
        [Column("target_id")]
        public int TargetId { get; set; }
        #endregion
    }

    /// <summary>
    /// These are integer ids matched against CaretakerSkill.SkillType from the caretaker_skill_type
    /// column. The numbers are stored data, so changing one breaks the rows that use it.
    /// </summary>
    public class CaretakerSkillType
    {
        #region [ CONST ]
        /// <summary>
        /// The ids run from 1 to 7 with no 0, so an unset SkillType of 0 matches no skill type.
        /// </summary>
        public const int CoinIncreaseId = 1;
        public const int TimerDecreaseId = 2;
        public const int TimerIncreaseId = 3;
        public const int GuardArtifactId = 4;
        public const int RetrieveArtifactId = 5;
        public const int ExploreLocationId = 6;
        public const int ExploreTimeId = 7;
        #endregion
    }
}
