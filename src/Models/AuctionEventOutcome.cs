//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using System;
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Auction Event Outcome Model
    /// </summary>
    [Table("auction_event_outcome")]
    public class AuctionEventOutcome : IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("auction_event_outcome_id")]
        public int AuctionEventOutcomeId { get; set; }

        /// <summary>
        /// Event ID
        /// </summary>
        [Column("auction_event_id")]
        public int AuctionEventId { get; set; }

        /// <summary>
        /// Outcome Type
        /// </summary>
        [Column("outcome_type")]
        public string OutcomeType { get; set; }

        /// <summary>
        /// Effect Type
        /// </summary>
        [Column("effect_type")]
        public string EffectType { get; set; }

        /// <summary>
        /// X
        /// </summary>
        [Column("X")]
        public int X { get; set; }

        /// <summary>
        /// Currency Type
        /// </summary>
        [Column("currency_type")]
        public string CurrencyType { get; set; }
        #endregion
    }
}
