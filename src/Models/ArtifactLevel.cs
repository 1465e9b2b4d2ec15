//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// ArtifactLevel Model
    /// </summary>
    [Table("artifact_level")]
    public class ArtifactLevel : IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// Level
        /// </summary>
        [PrimaryKey]
        [Column("level")]
        public int Level { get; set; }

        /// <summary>
        /// BaseCoinPayout
        /// </summary>
        [Column("base_coin_payout")]
        public long BaseCoinPayout { get; set; }

        /// <summary>
        /// CoinCost
        /// </summary>
        [Column("coin_cost")]
        public long CoinCost { get; set; }
        #endregion
    }
}
