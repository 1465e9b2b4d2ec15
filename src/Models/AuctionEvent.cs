//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using System;
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Auction Event Model
    /// </summary>
    [Table("auction_event")]
    public class AuctionEvent : IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [Column("auction_event_id")]
        public int AuctionEventId { get; set; }

        /// <summary>
        /// Event Type
        /// </summary>
        [Column("event_type")]
        public string EventType { get; set; }

        /// <summary>
        /// Success Chance
        /// </summary>
        [Column("success_chance")]
        public float SuccessChance { get; set; }
        #endregion
    }

    /// <summary>
    /// These values are compared with the AuctionEventOutcome.OutcomeType string column, so they
    /// must match the stored text exactly.
    /// </summary>
    public class AuctionEventOutcomeType
    {
        #region [ CONST ]
        public const string AcceptSuccess = "AcceptSuccess";
        public const string AcceptFail = "AcceptFail";
        public const string Decline = "Decline";
        #endregion
    }

    /// <summary>
    /// These values are compared with the AuctionEventOutcome.EffectType string column.
    /// </summary>
    public class AuctionEventEffectType
    {
        #region [ CONST ]
        public const string Nothing = "Nothing";
        /// <summary>
        /// The stored text is "GainCurrency"; rows are matched by value, so renaming the constant
        /// leaves the data untouched.
        /// </summary>
        public const string GainCurency = "GainCurrency";
        public const string LoseCurrency = "LoseCurrency";
        public const string EndAuction = "EndAuction";
        public const string IdentifyNextItem = "IdentifyNextItem";
        public const string NpcLeave = "NpcLeave";
        #endregion
    }
}
