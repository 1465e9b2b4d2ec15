//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using System;
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Artifact Model
    /// </summary>
    [Table("artifact")]
    public class Artifact : IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [Column("artifact_id")]
        public int ArtifactId { get; set; }
    
        /// <summary>
        /// Name
        /// </summary>
        [Column("name")]
        public string Name { get; set; }
    
        /// <summary>
        /// ArtifactType
        /// </summary>
        [Column("type")]
        public string Type { get; set; }
    
        /// <summary>
        /// Image
        /// </summary>
        [Column("image")]
        public string Image { get; set; }
    
        /// <summary>
        /// FilePath
        /// </summary>
        [Column("prefab")]
        public string Prefab { get; set; }
    
        /// <summary>
        /// FilePath
        /// </summary>
        [Column("auction_prefab")]
        public string AuctionPrefab { get; set; }

        /// <summary>
        /// AdditionalData
        /// </summary>
        [Column("param")]
        public string Param { get; set; }

        /// <summary>
        /// Trend1
        /// </summary>
        [Column("trend_1")]
        public string Trend1 { get; set; }

        /// <summary>
        /// Trend2
        /// </summary>
        [Column("trend_2")]
        public string Trend2 { get; set; }

        /// <summary>
        /// CollectionId
        /// </summary>
        [Column("collection_id")]
        public int CollectionId { get; set; }

        /// <summary>
        /// RequestId
        /// </summary>
        [Column("request_id")]
        public int RequestId { get; set; }

        /// <summary>
        /// FakeChance
        /// </summary>
        [Column("fake_chance")]
        public float FakeChance { get; set; }

        /// <summary>
        /// BidPercent
        /// </summary>
        [Column("bid_percent")]
        public decimal BidPercent { get; set; }

        /// <summary>
        /// PriceUpdateInterval
        /// </summary>
        [Column("price_update_interval")]
        public float PriceUpdateInterval { get; set; }

        /// <summary>
        /// DefaultWantChance
        /// </summary>
        [Column("default_want_chance")]
        public float DefaultWantChance { get; set; }

        /// <summary>
        /// icon
        /// </summary>
        [Column("icon")]
        public string Icon { get; set; }

        /// <summary>
        ///  map_position_y
        /// </summary>
        [Column("map_position_y")]
        public float MapPositionY { get; set; }

        /// <summary>
        ///  auction_map_position_y
        /// </summary>
        [Column("auction_map_position_y")]
        public float AuctionMapPositionY { get; set; }

        /// <summary>
        ///  trend_sign_position_y
        /// </summary>
        [Column("trend_sign_position_y")]
        public float TrendSignPositionY { get; set; }

        /// <summary>
        ///  trend_sign_position_x
        /// </summary>
        [Column("trend_sign_position_x")]
        public float TrendSignPositionX { get; set; }

        /// <summary>
        ///  auction_scale
        /// </summary>
        [Column("auction_scale")]
        public float AuctionScale { get; set; }

        /// <summary>
        ///  a_r
        /// </summary>
        [Column("a_r")]
        public decimal Ar { get; set; }

        /// <summary>
        ///  tap_cooldown_time
        /// </summary>
        [Column("tap_cooldown_time")]
        public float TapCooldownTime { get; set; }

        /// <summary>
        ///  parent_artifact_id
        /// </summary>
        [Column("parent_artifact_id")]
        public int ParentArtifactId { get; set; }

        /// <summary>
        ///  is_multiple_piece
        /// </summary>
        [Column("is_multiple_piece")]
        public bool IsMultiplePiece { get; set; }

        /// <summary>
        ///  tip
        /// </summary>
        [Column("tip")]
        public string Tip { get; set; }

        /// <summary>
        ///  fake_pattern_count
        /// </summary>
        [Column("fake_pattern_count")]
        public int FakePatternCount { get; set; }

        /// <summary>
        ///  a_c
        /// </summary>
        [Column("a_c")]
        public decimal Ac { get; set; }

        /// <summary>
        ///  artifact_retrieve_time
        /// </summary>
        [Column("artifact_retrieve_time")]
        public float ArtifactRetrieveTime { get; set; }

        #endregion
    }
}
