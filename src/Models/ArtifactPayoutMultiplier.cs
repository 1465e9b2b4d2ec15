//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// ArtifactPayoutMultiplier Model
    /// </summary>
    [Table("artifact_payout_multiplier")]
    public class ArtifactPayoutMultiplier : IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// Ar
        /// </summary>
        [PrimaryKey]
        [Column("a_r")]
        public int Ar { get; set; }

        /// <summary>
        /// Multiplier
        /// </summary>
        [Column("multiplier")]
        public decimal Multiplier { get; set; }
        #endregion
    }
}
