//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Challenge Model
    /// </summary>
    [Table("challenge")]
    public class Challenge : IChallenge, IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// challenge page count
        /// </summary>
        [Ignore]
        public int PageCount { get; set; }

        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [Column("challenge_id")]
        public int ChallengeId { get; set; }

        /// <summary>
        /// final_reward_type
        /// </summary>
        [Column("final_reward_type")]
        public string FinalRewardType { get; set; }

        /// <summary>
        /// final_reward_value
        /// </summary>
        [Column("final_reward_value")]
        public long FinalRewardValue { get; set; }
        #endregion
    }
}
