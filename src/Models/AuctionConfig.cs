//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Model
    /// </summary>
    [Table("auction_config")]
    public class AuctionConfig : IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("auction_config_id")]
        public int AuctionConfigId
        {
            // The AutoIncrement key is assigned by SQLite on insert, so a new row does not need to
            // set it.
            get; set;
        }

        /// <summary>
        /// introduction_time
        /// </summary>
        [Column("intro_time")]
        public float IntroTime
        {
            // The property reads the intro_time column; the Column string, not the property name,
            // must match the table, so only the string is tied to the data.
            get; set;
        }

        /// <summary>
        /// npc_quip_time
        /// </summary>
        [Column("npc_quip_time")]
        public float NpcQuipTime
        {
            // Each setting is read from its own column of one config row; renaming a property is
            // harmless, but changing a Column string breaks loading of that value.
            get; set;
        }

        /// <summary>
        /// bid_time
        /// </summary>
        [Column("bid_time")]
        public float BidTime
        {
            get; set;
        }

        /// <summary>
        /// sold_time
        /// </summary>
        [Column("sold_time")]
        public float SoldTime
        {
            get; set;
        }

        /// <summary>
        /// not_sold_time
        /// </summary>
        [Column("not_sold_time")]
        public float NotSoldTime
        {
            get; set;
        }

        /// <summary>
        /// show_result_time
        /// </summary>
        [Column("show_result_time")]
        public float ShowResultTime
        {
            get; set;
        }

        /// <summary>
        /// trending_factor
        /// </summary>
        [Column("trending_factor")]
        public float TrendingFactor
        {
            get; set;
        }

        /// <summary>
        /// current_bid_factor
        /// </summary>
        [Column("current_bid_factor")]
        public float CurrentBidFactor
        {
            get; set;
        }

        /// <summary>
        /// bid_amount_factor
        /// </summary>
        [Column("bid_amount_factor")]
        public float BidAmountFactor
        {
            get; set;
        }

        /// <summary>
        /// decisive_yellow_range
        /// </summary>
        [Column("decisive_yellow_range")]
        public float DecisiveYellowRange
        {
            get; set;
        }

        /// <summary>
        /// decisive_red_range
        /// </summary>
        [Column("decisive_red_range")]
        public float DecisiveRedRange
        {
            get; set;
        }

        /// <summary>
        /// decisive_giveup_range
        /// </summary>
        [Column("decisive_giveup_range")]
        public float DecisiveGiveupRange
        {
            get; set;
        }

        /// <summary>
        /// max_cunning_attempts
        /// </summary>
        [Column("max_cunning_attempts")]
        public int MaxCunningAttempts
        {
            get; set;
        }

        /// <summary>
        /// ui_yellow_bar_percentage
        /// </summary>
        [Column("ui_yellow_bar_percentage")]
        public float UIYellowBarPercentage
        {
            // Stored as a float column; the shown code places no range on it, so any limit comes
            // from the data itself.
            get; set;
        }

        /// <summary>
        /// ui_red_bar_percentage
        /// </summary>
        [Column("ui_red_bar_percentage")]
        public float UIRedBarPercentage
        {
            get; set;
        }

        /// <summary>
        /// auction_max_items
        /// </summary>
        [Column("auction_max_items")]
        public int AuctionMaxItems
        {
            get; set;
        }

        /// <summary>
        /// skip_time
        /// </summary>
        [Column("skip_time")]
        public float SkipTime
        {
            get; set;
        }

        /// <summary>
        /// Can Preview Previous Item
        /// </summary>
        [Column("can_preview_previous")]
        public bool CanPreviewPrevious
        {
            // The library keeps bool columns as integers in SQLite, so the stored value is 0 or 1.
            get; set;
        }

        /// <summary>
        /// Display timer on UI before starting the auction
        /// </summary>
        [Column("enable_timer")]
        public bool EnableTimer
        {
            // Another integer-backed bool column; a row without this value loads as false.
            get; set;
        }
        #endregion
    }
}
