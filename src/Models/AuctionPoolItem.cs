//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Auction Pool Item Model
    /// </summary>
    [Table("auction_pool_item")]
    public class AuctionPoolItem : IAuctionPoolItem, IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("auction_pool_item_id")]
        public int AuctionPoolItemId { get; set; }

        /// <summary>
        /// AuctionId
        /// </summary>
        [Column("auction_id")]
        public int AuctionId { get; set; }

        /// <summary>
        /// Weight
        /// </summary>
        [Column("weight")]
        public float Weight { get; set; }

        /// <summary>
        /// UnlockMuseumLevel
        /// </summary>
        [Column("unlock_museum_level")]
        public int UnlockMuseumLevel { get; set; }

        /// <summary>
        /// ArtifactId
        /// </summary>
        [Column("artifact_id")]
        public int ArtifactId { get; set; }
        #endregion
    }
}
