//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using System;
using System.Collections.Generic;
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// ChallengePage Model
    /// </summary>
    [Table("challenge_page")]
    public class ChallengePage : IChallengePage, IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// Target List
        /// </summary>
        [Ignore]
        public List<ChallengePageTarget> TargetList { get; set; }
        #endregion

        #region [ FUNCTION ]
        /// <summary>
        /// Get challenge page target
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public ChallengePageTarget GetTarget(int index)
        {
            // Returns null instead of throwing when TargetList was never set or the index is past
            // the end. TargetList is marked Ignore, so a freshly loaded page has it null. For
            // example, with three targets GetTarget(3) returns null.
            if(TargetList != null && index < TargetList.Count)
            {
                return TargetList[index];
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region [ PROPERTY ]
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [Column("challenge_page_id")]
        public int ChallengePageId { get; set; }

        /// <summary>
        /// Challenge Id
        /// </summary>
        [Column("challenge_id")]
        public int ChallengeId { get; set; }

        /// <summary>
        /// Page
        /// </summary>
        [Column("page")]
        public int Page { get; set; }

        /// <summary>
        /// reward type
        /// </summary>
        [Column("reward_type")]
        public string RewardType { get; set; }

        /// <summary>
        /// reward value
        /// </summary>
        [Column("reward_value")]
        public long RewardValue { get; set; }

        /// <summary>
        /// unlock_artifact_count
        /// </summary>
        [Column("unlock_artifact_count")]
        public int UnlockArtifactCount { get; set; }
        #endregion
    }
}
