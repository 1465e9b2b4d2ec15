//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Artifact Collection Model
    /// </summary>
    [Table("artifact_collection")]
    public class ArtifactCollection : IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// ArtifactCollectionId
        /// </summary>
        [PrimaryKey]
        [Column("artifact_collection_id")]
        public int ArtifactCollectionId { get; set; }
        #endregion
    }
}
