//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Artifact type model
    /// </summary>
    public class ArtifactType
    {
        #region [ ENUM ]
        /// <summary>
        /// String constants, not an enum, so they compare directly with the string Artifact.Type
        /// column.
        /// </summary>
        public const string Wall = "Wall";
        public const string Floor = "Floor";
        #endregion
    }
}
