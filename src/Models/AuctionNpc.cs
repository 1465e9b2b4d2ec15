//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using System;
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Auction Npc Model
    /// </summary>
    [Table("auction_npc")]
    public class AuctionNpc : IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [Column("auction_npc_id")]
        public int AuctionNpcId { get; set; }

        /// <summary>
        /// CunningBidChance
        /// </summary>
        [Column("cunning_bid_chance")]
        public float CunningBidChance { get; set; }

        /// <summary>
        /// Double Bid Chance
        /// </summary>
        [Column("double_bid_chance")]
        public float DoubleBidChance { get; set; }

        /// <summary>
        /// Ai Decisiveness
        /// </summary>
        [Column("ai_decisiveness")]
        public int AiDecisiveness { get; set; }

        /// <summary>
        /// Unlock Museum Level
        /// </summary>
        [Column("unlock_museum_level")]
        public int UnlockMuseumLevel { get; set; }

        /// <summary>
        /// Wallet Factor
        /// </summary>
        [Column("wallet_factor")]
        public float WalletFactor { get; set; }

        /// <summary>
        /// Reference Name
        /// </summary>
        [Column("reference_name")]
        public string ReferenceName { get; set; }

        /// <summary>
        /// Bid Price Factor Min
        /// </summary>
        [Column("bid_price_factor_min")]
        public float BidPriceFactorMin { get; set; }

        /// <summary>
        /// Bid Price Factor Max
        /// </summary>
        [Column("bid_price_factor_max")]
        public float BidPriceFactorMax { get; set; }

        #endregion
    }
}
