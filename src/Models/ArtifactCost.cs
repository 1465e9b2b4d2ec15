//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// ArtifactCost Model
    /// </summary>
    [Table("artifact_cost")]
    public class ArtifactCost : IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// ArtifactCount
        /// </summary>
        [PrimaryKey]
        [Column("artifact_count")]
        public int ArtifactCount { get; set; }

        /// <summary>
        /// ArtifactCost
        /// </summary>
        [Column("artifact_cost_factor")]
        public long ArtifactCostFactor { get; set; }
        #endregion
    }
}
