//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Auction Detail Model
    /// </summary>
    [Table("auction_detail")]
    public class AuctionDetail : IDataAccessObject
    {
        #region [ PROPERTY ]
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("auction_detail_id")]
        public int AuctionDetailId { get; set; }

        /// <summary>
        /// Auction Id
        /// </summary>
        [Column("auction_id")]
        public int AuctionId { get; set; }

        /// <summary>
        /// Auction Npc Id
        /// </summary>
        [Column("auction_npc_id")]
        public int AuctionNpcId { get; set; }

        /// <summary>
        /// Appearance
        /// </summary>
        [Column("apperance_id")]
        public int AppearanceId { get; set; }
        #endregion
    }
}
