//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using SQLite4Unity3d;
using UnityEngine;
using LORVAFEN.Controllers;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Each row links an auction to an event through AuctionId and AuctionEventId, with a Weight.
    /// Its own AutoIncrement key means several rows may share the same pair.
    /// </summary>
    [Table("auction_event_chance")]
    public class AuctionEventChance : IWeightedItem, IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("auction_event_chance_id")]
        public int AuctionEventChanceId { get; set; }

        /// <summary>
        /// AuctionId
        /// </summary>
        [Column("auction_id")]
        public int AuctionId { get; set; }

        /// <summary>
        /// AuctionEventId
        /// </summary>
        [Column("auction_event_id")]
        public int AuctionEventId { get; set; }

        /// <summary>
        /// Weight
        /// </summary>
        [Column("weight")]
        public float Weight { get; set; }
        #endregion
    }
}
