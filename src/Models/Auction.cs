//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Auction Model
    /// </summary>
    [Table("auction")]
    public class Auction : IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [Column("auction_id")]
        public int AuctionId { get; set; }

        /// <summary>
        /// event_chance
        /// </summary>
        [Column("event_chance")]
        public float EventChance { get; set; }

        /// <summary>
        /// request_id
        /// </summary>
        [Column("request_id")]
        public int RequestId { get; set; }

        /// <summary>
        /// event_id
        /// </summary>
        [Column("event_id")]
        public int EventId { get; set; }

        /// <summary>
        /// image path
        /// </summary>
        [Column("icon")]
        public string Icon { get; set; }

        /// <summary>
        ///  item_count
        /// </summary>
        [Column("item_count")]
        public int ItemCount { get; set; }

        /// <summary>
        ///  cooldown_time
        /// </summary>
        [Column("cooldown_time")]
        public float CooldownTime { get; set; }

        /// <summary>
        ///  auction_value_level
        /// </summary>
        [Column("auction_value_level")]
        public int AuctionValueLevel { get; set; }

        /// <summary>
        ///  unlock_artifact_count
        /// </summary>
        [Column("unlock_artifact_count")]
        public int UnlockArtifactCount { get; set; }

        /// <summary>
        ///  auctioneer_prefab
        /// </summary>
        [Column("auctioneer_prefab")]
        public string AuctioneerPrefab { get; set; }

        /// <summary>
        ///  min_npc_count
        /// </summary>
        [Column("min_npc_count")]
        public int MinNpcCount { get; set; }

        /// <summary>
        ///  max_npc_count
        /// </summary>
        [Column("max_npc_count")]
        public int MaxNpcCount { get; set; }

        /// <summary>
        ///  Choices
        /// </summary>
        [Column("choices")]
        public int Choices { get; set; }

        /// <summary>
        ///  preview_time
        /// </summary>
        [Column("preview_time")]
        public float PreviewTime { get; set; }

        /// <summary>
        ///  artifact_pricing_id
        /// </summary>
        [Column("artifact_pricing_id")]
        public int ArtifactPricingId { get; set; }
        #endregion
    }
}
