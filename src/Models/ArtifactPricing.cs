//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// ArtifactPricing Model
    /// </summary>
    [Table("artifact_pricing")]
    public class ArtifactPricing : IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [Column("artifact_pricing_id")]
        public int ArtifactPricingId { get; set; }

        /// <summary>
        /// ArtifactCount
        /// </summary>
        [Column("artifact_count")]
        public int ArtifactCount { get; set; }

        /// <summary>
        /// Price
        /// </summary>
        [Column("price")]
        public long Price { get; set; }
        #endregion
    }
}
